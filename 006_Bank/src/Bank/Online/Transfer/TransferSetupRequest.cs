/*
 * Asks to set up a transfer between two accounts given as string attributes, with an optional
 * amount and memo, a nonce property and a nested schedule request.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Scheduling;

namespace Bank.Online.Transfer
{
	[DataRoot("request")]
	public class TransferSetupRequest
	{
		[DataProperty("nonce", DataSetType.Message, DataSetType.None)]
		public string Nonce
		{
			get;
			set;
		}

		[DataAttribute("from_account", DataSetType.Message)]
		public string FromAccount
		{
			get;
			set;
		}

		[DataAttribute("to_account", DataSetType.Message)]
		public string ToAccount
		{
			get;
			set;
		}

		[DataAttribute("amount", DataSetType.Message)]
		public decimal? Amount
		{
			get;
			set;
		}

		[DataAttribute("memo", DataSetType.Message)]
		public string Memo
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as an empty TaskScheduleRequest, so callers can fill in its fields without
		/// creating one first; it is null only if a caller assigns null.
		/// </summary>
		[DataProperty("schedule", DataSetType.Message, DataSetType.None)]
		public TaskScheduleRequest Schedule
		{
			get;
			set;
		} = new TaskScheduleRequest();
	}
}
