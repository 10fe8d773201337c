using Foundation;
using Foundation.Diagnostics;
using System;

namespace Foundation.Data.Profiling
{
	/// <summary>Implements a simple time-based metric evaluator automatically enrolled in the query callback system.</summary>
	public class QueryHealthProfiler : IQueryProfiler
	{
		/// <summary>Single common profiler instance.</summary>
		private static QueryHealthProfiler _profiler = new QueryHealthProfiler();

		/// <summary>Instance profile for the current query system.</summary>
		public static QueryHealthProfiler Current { get { return _profiler; } set { _profiler = value; } }


		public QueryHealthProfiler()
		{
			Profile = new SystemMonitor();
		}
		/// <summary>Monitor that evaluates the runtime characteristics of executed queries.</summary>
		public SystemMonitor Profile { get; private set; }

		/// <summary>
		/// Any exception counts as a failure; the duration is logged either way, even when null.
		/// </summary>
		public void OnExecuted(Query sender, TimeSpan? duration, Exception ex)
		{
			var name = DetermineName(sender);

			Profile.LogOutcome(name, ex == null, duration);
		}
		public void OnExecuted(Query sender, TimeSpan? duration, bool failed)
		{
			var name = DetermineName(sender);

			Profile.LogOutcome(name, !failed, duration);
		}

		/// <summary>
		/// Waiting time is not recorded; only the total duration and the outcome reach the monitor.
		/// </summary>
		public void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, Exception ex)
		{
			var name = DetermineName(sender);

			Profile.LogOutcome(name, ex == null, duration);
		}
		public void OnStreamed(Query sender, TimeSpan? duration, TimeSpan? waiting, bool failed)
		{
			var name = DetermineName(sender);
			
			Profile.LogOutcome(name, !failed, duration);
		}

		/// <summary>Obtains the name to distinguish the query for output.</summary>
		private string DetermineName(Query sender)
		{
			// Statistics are grouped by name, so every query without a usable name shares one
			// bucket.
			if (sender == null)
				return "[[ Unknown ]]";

			// An explicit category wins over the command text, letting callers group several
			// commands together.
			if (!String.IsNullOrWhiteSpace(sender.ProfilerCategory))
				return sender.ProfilerCategory.Trim();

			// Raw text is pooled under one name so each distinct SQL string does not create its
			// own statistic.
			if (sender.CommandType == System.Data.CommandType.Text)
				return "[[ Text ]]";

			if (sender.CommandType != System.Data.CommandType.StoredProcedure && sender.CommandType != System.Data.CommandType.TableDirect)
				return "[[ Unknown Command Type ]]";

			if (String.IsNullOrWhiteSpace(sender.CommandText))
				return "[[ Empty ]]";

			return sender.CommandText.Trim();
		}
	}
}
