/*
 * Requests a change to a transfer named by id and scoped by TransferMaintenanceScope, with an
 * optional new date, amount and memo as message properties.
 */
using System;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("request")]
	public class TransferUpdateRequest
	{
		[DataAttribute("id", DataSetType.Message)]
		public string Id
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the other members, Nonce has a protected internal setter, so only this assembly
		/// or a subclass can assign it.
		/// </summary>
		[DataProperty("nonce", DataSetType.Message, DataSetType.None)]
		public string Nonce
		{
			get;
			protected internal set;
		}

		[DataAttribute("scope", DataSetType.Message)]
		public Enterprise.Enum<TransferMaintenanceScope> Scope
		{
			get;
			set;
		}

		[DataProperty("scheduled_for", DataSetType.Message, DataSetType.None)]
		public DateTime? ScheduledFor
		{
			get;
			set;
		}

		[DataProperty("amount", DataSetType.Message, DataSetType.None)]
		public decimal? Amount
		{
			get;
			set;
		}

		[DataProperty("memo", DataSetType.Message, DataSetType.None)]
		public string Memo
		{
			get;
			set;
		}
	}
}
