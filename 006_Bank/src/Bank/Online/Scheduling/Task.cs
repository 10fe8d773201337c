/*
 * Data shapes for scheduled tasks, with no logic of their own; all reading and writing goes
 * through the Enterprise serialization attributes. PaymentOccurrence is a single dated amount.
 * TaskSchedule describes a recurrence and how far it has run. TaskScheduleRequest carries the
 * subset of schedule fields a caller can set. TaskOccurrence records the outcome of one run.
 */
using System;
using System.Collections.Generic;
using Enterprise;
using Enterprise.Serialization;

namespace Bank.Online.Scheduling
{
	[DataRoot("payment")]
	public class PaymentOccurrence
	{
		[DataAttribute("date", type: DataSetType.Read)]
		public DateTime? Date { get; protected internal set; }

		[DataAttribute("amount", type: DataSetType.Read)]
		public Decimal? Amount { get; protected internal set; }
	}

	/// <summary>
	/// Every setter is restricted to the assembly and subclasses, so outside code only reads a
	/// schedule.
	/// </summary>
	[DataRoot("schedule")]
	public class TaskSchedule
	{
		[DataAttribute("state", type: DataSetType.Read)]
		public Enum<TaskScheduleState> State { get; protected internal set; }

		[DataAttribute("from", type: DataSetType.Read, Format = "date")]
		public DateTime? From { get; protected internal set; }

		[DataAttribute("thru", type: DataSetType.Read, Format = "date")]
		public DateTime? Thru { get; protected internal set; }

		[DataAttribute("max_occurrences", type: DataSetType.Read)]
		public Int32? MaxOccurrences { get; protected internal set; }

		/// <summary>
		/// Kept apart from MaxOccurrences, and both are nullable; no remaining count is derived
		/// here, so callers must handle either being absent.
		/// </summary>
		[DataAttribute("processed_occurrences", type: DataSetType.Read)]
		public Int32? ProcessedOccurrences { get; protected internal set; }

		[DataAttribute("frequency", type: DataSetType.Read)]
		public Enum<DateFrequency> Frequency { get; protected internal set; }

		[DataAttribute("interval", type: DataSetType.Read)]
		public Int32? Interval { get; protected internal set; }

		/// <summary>
		/// Days and Weeks are byte lists, while weekdays and months use enum lists; each list may
		/// be null when not supplied.
		/// </summary>
		[DataProperty("days", type: DataSetType.Read, include: DataSetType.None)]
		public List<Byte> Days { get; protected internal set; }

		[DataProperty("weekdays", type: DataSetType.Read, include: DataSetType.None)]
		public List<DayOfWeek> Weekdays { get; protected internal set; }

		[DataProperty("weeks", type: DataSetType.Read, include: DataSetType.None)]
		public List<Byte> Weeks { get; protected internal set; }

		[DataProperty("months", type: DataSetType.Read, include: DataSetType.None)]
		public List<MonthOfYear> Months { get; protected internal set; }
	}

	/// <summary>
	/// Unlike TaskSchedule, its setters are public so callers can build one. It has no state, no
	/// processed count and no day, week or month lists, so only from, thru, max count, frequency
	/// and interval can be requested.
	/// </summary>
	[DataRoot("schedule")]
	public class TaskScheduleRequest
	{
		[DataAttribute("from", type: DataSetType.Read, Format = "date")]
		public DateTime? From { get; set; }

		[DataAttribute("thru", type: DataSetType.Read, Format = "date")]
		public DateTime? Thru { get; set; }

		[DataAttribute("max_occurrences", type: DataSetType.Read)]
		public Int32? MaxOccurrences { get; set; }

		[DataAttribute("frequency", type: DataSetType.Read)]
		public Enum<DateFrequency> Frequency { get; set; }

		[DataAttribute("interval", type: DataSetType.Read)]
		public Int32? Interval { get; set; }
	}

	[DataRoot("occurrence")]
	public class TaskOccurrence
	{
		[DataAttribute("state", type: DataSetType.Read)]
		public Enum<TaskOccurrenceState> State { get; set; }

		[DataAttribute("scheduled_for", type: DataSetType.Read, Format = "date")]
		public DateTime? ScheduledFor { get; set; }

		/// <summary>
		/// Unlike ScheduledFor, this has no "date" Format.
		/// </summary>
		[DataAttribute("originally_for", type: DataSetType.Read)]
		public DateTime? OriginallyFor { get; set; }

		[DataAttribute("started", type: DataSetType.Read)]
		public DateTime? StartedAt { get; set; }

		[DataAttribute("completed", type: DataSetType.Read)]
		public DateTime? CompletedAt { get; set; }

		/// <summary>
		/// A nullable Decimal rather than an integer. Null means no exit code was supplied.
		/// </summary>
		[DataAttribute("exit_code", type: DataSetType.Read)]
		public Decimal? ExitCode { get; set; }

		[DataProperty("message", type: DataSetType.Read, include: DataSetType.None)]
		public String Message { get; set; }
	}
}
