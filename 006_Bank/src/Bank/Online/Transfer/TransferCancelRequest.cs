/*
 * Names a transfer to cancel by id, with a nonce property and a TransferMaintenanceScope attribute
 * under the request root; every member has a public setter.
 */
using System;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("request")]
	public class TransferCancelRequest
	{
		[DataAttribute("id", DataSetType.Message)]
		public string Id
		{
			get;
			set;
		}

		[DataProperty("nonce", DataSetType.Message, DataSetType.None)]
		public string Nonce
		{
			get;
			set;
		}

		[DataAttribute("scope", DataSetType.Message)]
		public Enterprise.Enum<TransferMaintenanceScope> Scope
		{
			get;
			set;
		}
	}
}
