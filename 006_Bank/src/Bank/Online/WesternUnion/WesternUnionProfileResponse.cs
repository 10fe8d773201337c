/*
 * An Ack subtype under the response root that holds a nonce attribute, a profile, and the
 * countries, contact information, send and receive accounts, card memberships and receivers
 * sections as message properties.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Accounts;

namespace Bank.Online.WesternUnion
{
	[DataRoot("response")]
	public class WesternUnionProfileResponse : Ack
	{
		/// <summary>
		/// Nonce is written as a message attribute here, while the Transfer classes write their
		/// nonce as a message property.
		/// </summary>
		[DataAttribute("nonce", DataSetType.Message)]
		public string Nonce
		{
			get;
			set;
		}

		[DataProperty("profile", DataSetType.Message, DataSetType.None)]
		public WesternUnionProfile Profile
		{
			get;
			set;
		}

		/// <summary>
		/// Countries through Memberships have internal setters, so only this assembly can assign
		/// them; Nonce, Profile and Receivers are publicly settable.
		/// </summary>
		[DataProperty("countries", DataSetType.Message, DataSetType.None)]
		public DestinationRegionCollection Countries
		{
			get;
			internal set;
		}

		[DataProperty("contact_information", DataSetType.Message, DataSetType.None)]
		public WesternUnionContactInformation ContactInformation
		{
			get;
			internal set;
		}

		[DataProperty("receive_accounts", DataSetType.Message, DataSetType.None)]
		public BankAccountReferenceCollection ReceiveAccounts
		{
			get;
			internal set;
		}

		[DataProperty("send_accounts", DataSetType.Message, DataSetType.None)]
		public BankAccountReferenceCollection SendAccounts
		{
			get;
			internal set;
		}

		[DataProperty("memberships", DataSetType.Message, DataSetType.None)]
		public CardMembershipCollection Memberships
		{
			get;
			internal set;
		}

		[DataProperty("receivers", DataSetType.Message, DataSetType.None)]
		public PersonCollection Receivers
		{
			get;
			set;
		}
	}
}
