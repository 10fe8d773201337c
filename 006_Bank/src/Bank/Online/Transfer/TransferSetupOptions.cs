/*
 * An Ack subtype under the transfer_setup_options root that lists source and destination account
 * references and carries a publicly settable nonce; only the assembly or subclasses can set the
 * two lists.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Accounts;

namespace Bank.Online.Transfer
{
	[DataRoot("transfer_setup_options")]
	public class TransferSetupOptions : Ack
	{
		[DataProperty("nonce", DataSetType.Message, DataSetType.None)]
		public string Nonce
		{
			get;
			set;
		}

		[DataProperty("sources", DataSetType.Message, DataSetType.None)]
		public BankAccountReferenceCollection Sources
		{
			get;
			protected internal set;
		}

		[DataProperty("destinations", DataSetType.Message, DataSetType.None)]
		public BankAccountReferenceCollection Destinations
		{
			get;
			protected internal set;
		}
	}
}
