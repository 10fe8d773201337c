namespace Bank.Online.CreditScore
{
    using Enrollment;
    using Enterprise.Serialization;
    using Security;

    /// <summary>
    /// Represents the credit score profile.
    /// </summary>
    [DataRoot("profile")]
    public class CreditScoreManagementProfile
    {
        /// <summary>
        /// Gets the digest for the profile, a changing value that normally differs when anything changes in the profile.
        /// </summary>
        /// <value>
        /// A <see cref="string" /> value representing the digest.
        /// </value>
        [DataProperty("nonce", DataSetType.Always, DataSetType.Never)]
        public string Nonce { get; protected internal set; }

        /// <summary>
        /// Gets an indication of whether access to the credit score.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> value that indicates whether user has access to the credit score.
        /// </value>
        [DataAttribute("is_eligible", DataSetType.Always)]
        public bool IsEligible { get; protected internal set; }

        /// <summary>
        /// Gets or sets an indication of whether customer's access to credit score early access features has been blocked.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> value indicating whether the user is blocked or not.
        /// </value>
        [DataAttribute("early_access_blocked", DataSetType.Always)]
        public bool EarlyAccessBlocked { get; set; }

        /// <summary>
        /// Gets an enrollment in a credit score program.
        /// </summary>
        /// <value>
        /// A <see cref="CreditScoreEnrollment" /> that describes the enrollment.
        /// </value>
        [DataProperty("enrollment", DataSetType.Always, DataSetType.Never)]
        public CreditScoreEnrollment Enrollment { get; protected internal set; }

        /// <summary>
        /// Gets access to protected system features of Bank Online, such as money movement and access to credit scoring.
        /// </summary>
        /// <value>
        /// A <see cref="ProtectedSystemInformation"/> that describes the protected system status.
        /// </value>
        [DataProperty("protected_system", DataSetType.Always, DataSetType.Never)]
        public ProtectedSystemInformation SystemProtection { get; internal set; }

        /// <summary>
        /// Gets an overall indicator as to whether protection is required in addition to the more specific protection settings for the principal.
        /// </summary>
        /// <value>
        /// A <see cref="TransactionProtectionProfile" /> value that information as to whether the overall transaction security profile.
        /// </value>
        public TransactionProtectionProfile Protection { get; internal set; }
    }
}
