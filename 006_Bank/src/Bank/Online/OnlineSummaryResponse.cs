/*
 * Carries one online-banking summary as a single response object, gathering the user profile, the
 * card, e-statement and credit-score management profiles, and the account, debit-card and
 * advertisement collections. It derives from Ack and is marked for both data-contract
 * serialization and the Enterprise.Serialization mapping, with each property given a snake_case
 * name under the "response" root.
 */
using Bank.Online.Accounts;
using Bank.Online.CreditScore;
using Bank.Online.DebitCards;
using Bank.Online.Marketing;
using Bank.Online.Security;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online
{

	[DataRoot("response")]
	[DataContract(Name = "OnlineSummaryResponse", Namespace = "urn:bank:online")]
	public class OnlineSummaryResponse : Ack
	{

		// PROPERTIES

		[DataMember]
		[DataProperty("user_profile", DataSetType.Out, DataSetType.In)]
		public UserProfile UserProfile { get; protected internal set; }

		[DataMember]
		[DataProperty("card_management_profile", DataSetType.Out, DataSetType.In)]
		public Bank.Online.DebitCards.DebitCardManagementProfile CardManagementProfile { get; protected internal set; }

		[DataMember]
		[DataProperty("estatements_enrollment", DataSetType.Out, DataSetType.In)]
		public Bank.Online.Accounts.Statements.EStatementEnrollmentProfile EStatementsProfile { get; protected internal set; }

		[DataMember]
		[DataProperty("credit_score_profile", DataSetType.Out, DataSetType.In)]
		public Bank.Online.CreditScore.CreditScoreManagementProfile CreditScoreProfile { get; protected internal set; }

		[DataMember]
		[DataProperty("accounts", DataSetType.Out, DataSetType.In)]
		public BankAccountCollection Accounts { get; protected internal set; }

		[DataMember]
		[DataProperty("debit_cards", DataSetType.Out, DataSetType.In)]
		public DebitCardCollection DebitCards { get; protected internal set; }

		[DataMember]
		[DataProperty("ads", DataSetType.Out, DataSetType.In)]
		public AdvertisementCollection Ads { get; protected internal set; }

		/// <summary>
		/// Unlike the other properties, whose protected internal setters allow assignment only from
		/// this assembly or derived types, UserAds has a public setter.
		/// </summary>
		[DataMember]
		[DataProperty("user_ads", DataSetType.Out, DataSetType.In)]
		public TargetedAdvertisementCollection UserAds { get; set; }

	}

}
