/*
 * Describes a transfer schedule on top of TaskSchedule. The id, amount and creation date are
 * message attributes; the nonce, source and destination account references, memo and state-change
 * time are message properties.
 */
using System;
using Enterprise.Serialization;
using Bank.Online.Accounts;
using Bank.Online.Scheduling;

namespace Bank.Online.Transfer
{
	[DataRoot("schedule")]
	public class TransferSchedule : TaskSchedule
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
		public decimal Amount
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// FromAccount and ToAccount have public setters, unlike the other members, which only the
		/// assembly or subclasses can set.
		/// </summary>
		[DataProperty("from_account", DataSetType.Message, DataSetType.None)]
		public BankAccountReference FromAccount
		{
			get;
			set;
		}

		[DataProperty("to_account", DataSetType.Message, DataSetType.None)]
		public BankAccountReference ToAccount
		{
			get;
			set;
		}

		[DataProperty("memo", DataSetType.Message, DataSetType.None)]
		public string Memo
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Created is written with Format = "date"; StateModified has no format given.
		/// </summary>
		[DataAttribute("created", DataSetType.Message, Format = "date")]
		public DateTime? Created
		{
			get;
			protected internal set;
		}

		[DataProperty("state_modified", DataSetType.Message, DataSetType.None)]
		public DateTime? StateModified
		{
			get;
			protected internal set;
		}
	}
}
