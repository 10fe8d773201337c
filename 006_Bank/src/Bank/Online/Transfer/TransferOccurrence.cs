/*
 * Represents one occurrence of a transfer, built on TaskOccurrence. It adds an id and an amount as
 * message attributes, and a nonce, a memo and a state-change time as message properties.
 */
using System;
using Enterprise.Serialization;
using Bank.Online.Scheduling;

namespace Bank.Online.Transfer
{
	[DataRoot("transfer")]
	public class TransferOccurrence : TaskOccurrence
	{
		public TransferOccurrence()
		{
		}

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

		/// <summary>
		/// Amount is a plain decimal here, not nullable as in FutureTransfer, so an amount never
		/// set reads as 0.
		/// </summary>
		[DataAttribute("amount", DataSetType.Message)]
		public decimal Amount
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

		[DataProperty("state_modified", DataSetType.Message, DataSetType.None)]
		public DateTime? StateModified
		{
			get;
			protected internal set;
		}
	}
}
