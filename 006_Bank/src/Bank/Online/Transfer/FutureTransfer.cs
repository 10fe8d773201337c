/*
 * Describes one upcoming transfer under the future_transfer root. The id, amount and two dates are
 * message attributes, the nonce and memo are message properties, and all of them are set only
 * inside the assembly or by subclasses.
 */
using System;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("future_transfer")]
	public class FutureTransfer
	{
		[DataAttribute("id", DataSetType.Message)]
		public string Id
		{
			get;
			protected internal set;
		}

		[DataProperty("nonce", DataSetType.Message, DataSetType.None)]
		public string Nonce
		{
			get;
			protected internal set;
		}

		[DataAttribute("amount", DataSetType.Message)]
		public decimal? Amount
		{
			get;
			protected internal set;
		}

		[DataProperty("memo", DataSetType.Message, DataSetType.None)]
		public string Memo
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Only ScheduledFor carries Format = "date"; OriginallyFor is written without a format.
		/// </summary>
		[DataAttribute("scheduled_for", DataSetType.Message, Format = "date")]
		public DateTime? ScheduledFor
		{
			get;
			protected internal set;
		}

		[DataAttribute("originally_for", DataSetType.Message)]
		public DateTime? OriginallyFor
		{
			get;
			protected internal set;
		}
	}
}
