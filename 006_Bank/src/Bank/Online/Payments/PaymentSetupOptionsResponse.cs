/*
 * Response acknowledgement with a nonce string and a collection of funding account references,
 * both settable only within this assembly or by derived types.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Accounts;

namespace Bank.Online.Payments
{
	[DataRoot("response")]
	public class PaymentSetupOptionsResponse: Ack
	{
		[DataProperty("nonce", DataSetType.InBound, DataSetType.None)]
		public string Nonce {
			get;
			protected internal set;
		}

		[DataProperty("funding_accounts", DataSetType.InBound, DataSetType.None)]
		public BankAccountReferenceCollection FundingAccounts {
			get;
			protected internal set;
		}
	}
}
