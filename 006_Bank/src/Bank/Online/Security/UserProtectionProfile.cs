/*
 * Per-user security state: trust level, challenge opt-ins, account and token timestamps, and a
 * TransactionProtectionProfile for each guarded feature. The unserialized properties derive policy
 * from those fields, comparing timestamps with DateTime.UtcNow. UserProtectionStatistics keeps
 * counters whose FlaggedForReview summary marks accounts needing attention.
 */
using System;
using System.Runtime.Serialization;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Security
{
    [DataContract(Name = "UserProtectionProfile", Namespace = "urn:bank:online:security")]
	[DataRoot("user_protection")]
    public class UserProtectionProfile
    {
		[DataMember]
		[DataProperty("trust", type: DataSetType.Read, include: DataSetType.None)]
		public Enum<SystemTrustLevel> Trust { get; protected internal set; }

		[DataMember]
		[DataProperty("trust_achieved", type: DataSetType.Read, include: DataSetType.None)]
		public DateTime? TrustAchieved { get; protected internal set; }

		[DataMember]
		[DataProperty("frequency", type: DataSetType.Read, include: DataSetType.None)]
		public ChallengeFrequency FrequencyOptIn { get; protected internal set; }

		[DataMember]
		[DataProperty("strength", type: DataSetType.Read, include: DataSetType.None)]
		public ChallengeStrength StrengthOptIn { get; protected internal set; }

        [DataMember]
        [DataProperty("created_on", type: DataSetType.Read, include: DataSetType.None)]
        public DateTime? CreatedOn { get; protected internal set; }

        [DataMember]
        [DataProperty("last_login", type: DataSetType.Read, include: DataSetType.None)]
        public DateTime? LastLoggedIn { get; protected internal set; }

        [DataMember]
        [DataProperty("authenticator_enabled", type: DataSetType.Read, include: DataSetType.None)]
        public DateTime? AuthenticatorEnabled { get; protected internal set; }

        [DataMember]
        [DataProperty("sms_token_enabled", type: DataSetType.Read, include: DataSetType.None)]
        public DateTime? SmsTokenEnabled { get; protected internal set; }

        [DataMember]
        [DataProperty("email_tokens_enabled", type: DataSetType.Read, include: DataSetType.None)]
        public DateTime? EmailTokensEnabled { get; protected internal set; }

        /// <summary>
        /// A future AuthenticatorEnabled timestamp counts as not yet enabled; only a time at or
        /// before now makes this true.
        /// </summary>
        [IgnoreData]
        public Boolean HasAuthenticator { get { return (AuthenticatorEnabled.HasValue && (AuthenticatorEnabled.Value <= DateTime.UtcNow)); } }

		[DataMember]
		[DataProperty("western_union", type: DataSetType.Read, include: DataSetType.None)]
		public TransactionProtectionProfile WesternUnion { get; protected internal set; }

		[DataMember]
		[DataProperty("bill_payments", type: DataSetType.Read, include: DataSetType.None)]
		public TransactionProtectionProfile BillPayments { get; protected internal set; }

		[DataMember]
		[DataProperty("remote_deposits", type: DataSetType.Read, include: DataSetType.None)]
		public TransactionProtectionProfile RemoteDeposits { get; protected internal set; }

		[DataMember]
		[DataProperty("card_management", type: DataSetType.Read, include: DataSetType.None)]
		public TransactionProtectionProfile CardManagement { get; protected internal set; }

		/// <summary>
		/// DoNotTrack is treated the same as Always, so both opt-ins force a challenge every time.
		/// </summary>
		[IgnoreData]
		public Boolean AlwaysIssueChallenge { get { return ((FrequencyOptIn == ChallengeFrequency.Always) || (FrequencyOptIn == ChallengeFrequency.DoNotTrack)); } }

		/// <summary>
		/// Also true for the enum's zero value, which an unset StrengthOptIn holds, so no opt-in
		/// means weak challenges are allowed.
		/// </summary>
		[IgnoreData]
		public Boolean WeakChallengesPermited { get { return ((Int32)StrengthOptIn == 0) || (StrengthOptIn == ChallengeStrength.WeakestPermitted); } }

		/// <summary>
		/// A missing AvailableOn defaults to now, which is not after now, so only a future date
		/// counts as waiting. CardManagement is not consulted, and the three profiles checked must
		/// be non-null.
		/// </summary>
		[IgnoreData]
		public Boolean IsWaiting { get { return (BillPayments.AvailableOn.GetValueOrDefault(DateTime.UtcNow) > DateTime.UtcNow) || (WesternUnion.AvailableOn.GetValueOrDefault(DateTime.UtcNow) > DateTime.UtcNow) || (RemoteDeposits.AvailableOn.GetValueOrDefault(DateTime.UtcNow) > DateTime.UtcNow); } }

		/// <summary>
		/// Differs from IsWaiting only in treating a missing date as MaxValue, so a missing date
		/// blocks. With AvailableOn null this is true and IsWaiting false; tomorrow makes both
		/// true, yesterday both false.
		/// </summary>
		[IgnoreData]
		public Boolean IsBlocking { get { return (BillPayments.AvailableOn.GetValueOrDefault(DateTime.MaxValue) > DateTime.UtcNow) || (WesternUnion.AvailableOn.GetValueOrDefault(DateTime.MaxValue) > DateTime.UtcNow) || (RemoteDeposits.AvailableOn.GetValueOrDefault(DateTime.MaxValue) > DateTime.UtcNow); } }
    }

	/// <summary>
	/// Its AvailableOn feeds the waiting and blocking checks above and the Blocking value of
	/// ProtectedSystemInformation.
	/// </summary>
	[DataContract(Name = "TransactionProtectionProfile", Namespace = "urn:bank:online:security")]
	[DataRoot("transaction_protection")]
	public class TransactionProtectionProfile
	{
		[DataMember]
		[DataAttribute("behavior", type: DataSetType.Read)]
		public TransactionProtectionBehavior Behavior { get; protected internal set; }

		[DataMember]
		[DataAttribute("behavior_set", type: DataSetType.Read)]
		public DateTime? BehaviorSet { get; protected internal set; }

		[DataMember]
		[DataAttribute("minimum_trust", type: DataSetType.Read)]
		public SystemTrustLevel MinimumTrust { get; protected internal set; }

		[DataMember]
		[DataAttribute("enrolled", type: DataSetType.Read)]
		public DateTime? EnrolledOn { get; protected internal set; }

		[DataMember]
		[DataAttribute("available", type: DataSetType.Read)]
		public DateTime? AvailableOn { get; protected internal set; }
	}

	[DataContract(Name = "UserProtectionStatistics", Namespace = "urn:bank:online:security")]
	[DataRoot("user_protection_statistics")]
	public class UserProtectionStatistics
	{
		[DataMember]
		[DataAttribute("security_violations", type: DataSetType.Read)]
		public Int64 SecurityViolations { get; protected internal set; }

		[DataMember]
		[DataAttribute("challenges_issued", type: DataSetType.Read)]
		public Int64 ChallengesIssued { get; protected internal set; }

		[DataMember]
		[DataAttribute("weak_challenges_issued", type: DataSetType.Read)]
		public Int64 WeakChallengesIssued { get; protected internal set; }

		[DataMember]
		[DataAttribute("strong_challenges_issued", type: DataSetType.Read)]
		public Int64 StrongChallengesIssued { get; protected internal set; }

		[DataMember]
		[DataAttribute("tokens_issued", type: DataSetType.Read)]
		public Int64 TokensIssued { get; protected internal set; }

		[DataMember]
		[DataAttribute("restricted", type: DataSetType.Read)]
		public Boolean RestrictedAccess { get; protected internal set; }

		[DataMember]
		[DataAttribute("remote_deposits", type: DataSetType.Read)]
		public Int32 OutstandingRemoteDeposits { get; protected internal set; }

		/// <summary>
		/// Any security violation, the restricted flag, or any outstanding remote deposit flags the
		/// user. The challenge and token counters play no part.
		/// </summary>
		[IgnoreData]
		public Boolean FlaggedForReview { get { return (SecurityViolations > 0) || RestrictedAccess || (OutstandingRemoteDeposits > 0); } }
	}
}
