/*
 * Authentication outcomes grouped in numeric bands: general codes from -2 to 5, then exceptions
 * starting at 100, 150, 200, 300, 500, 900 and 1000. Many names are aliases that share one value.
 * Aliases compare equal, cannot both appear as case labels in one switch, and formatting a value
 * yields only one of its names.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    using Enterprise.Serialization;

    [DataContract(Name = "AuthenticationResult", Namespace = "urn:enterprise:security:authentication")]
    public enum AuthenticationResult
    {
        // General Codes
        [EnumMember] Fail = -2,
        [EnumMember] UnknownException = -1,

        /// <summary>
        /// Zero is Authenticated, which is the default value of the type.
        /// </summary>
        [EnumMember] Authenticated = 0,
        [EnumMember] Success = Authenticated,
        /// <summary>
        /// Challenge follows Success, so it is 1, and AuthComplete and ChallengeRequired share that
        /// value.
        /// </summary>
        [EnumMember] Challenge,
        [EnumMember] AuthComplete = Challenge,
        [EnumMember] ChallengeRequired = Challenge,
        /// <summary>
        /// Counting resumes after the aliases: PasswordRecovery is 2, and MustAuthenticate, with
        /// its alias Unauthorized, is 3.
        /// </summary>
        [EnumMember] PasswordRecovery,
        [EnumMember] MustAuthenticate,
        [EnumMember] Unauthorized = MustAuthenticate,
        /// <summary>
        /// PartialSuccess is 4 and NoMatch is 5.
        /// </summary>
        [EnumMember] PartialSuccess,
        [EnumMember] NoMatch,

        // Authentication Exceptions
        [EnumMember] InvalidCredentials = 100,
        [EnumMember] UserPasswordInvalid = InvalidCredentials,
        /// <summary>
        /// AccountLockedOut is 101, AccountDisabled 102, AccountExpired 103, UnsupportedVersion 104
        /// and RegionBlocked 105. Inserting a member here renumbers every member after it.
        /// </summary>
        [EnumMember] AccountLockedOut,
        [EnumMember] AccountLocked = AccountLockedOut,
        [EnumMember] AccountDisabled,
        [EnumMember] AccountExpired,
        [EnumMember] UnsupportedVersion,
        [EnumMember] Unsupported = UnsupportedVersion,
        [EnumMember] RegionBlocked,

        [EnumMember] MustChangePassword = 150,
        [EnumMember] ChangePassword = MustChangePassword,
        [EnumMember] PasswordChange = MustChangePassword,
        /// <summary>
        /// PasswordExpired is 151, and the members that follow take 152 through 155 in order.
        /// </summary>
        [EnumMember] PasswordExpired,
        [EnumMember] CredentialsDoNotMeetRequirements,
        [EnumMember] WeakCredentials = CredentialsDoNotMeetRequirements,
        [EnumMember] CannotChangePassword,
        [EnumMember] PasswordRecoveryExpired,
        [EnumMember] PasswordRecoveryNotEligible,

        // Challenge Exceptions
        [EnumMember] CannotIssueChallenge = 200,
        [EnumMember] Failed = CannotIssueChallenge,
        /// <summary>
        /// ChallengeExpired is 201, InvalidChallengeAnswer is 202 and ChallengeFail is 203.
        /// </summary>
        [EnumMember] ChallengeExpired,
        [EnumMember] Expired = ChallengeExpired,
        [EnumMember] InvalidChallengeAnswer,
        [EnumMember] Incorrect = InvalidChallengeAnswer,
        [EnumMember] Invalid = InvalidChallengeAnswer,
        [EnumMember] ChallengeFail,

        // Sequence Exceptions
        [EnumMember] InvalidSequenceToken = 300,
        /// <summary>
        /// SequenceExpired through SequenceIncomplete take the values 301 to 303.
        /// </summary>
        [EnumMember] SequenceExpired,
        [EnumMember] SequenceNotEligible,
        [EnumMember] SequenceIncomplete,

        // API Exceptions
        [EnumMember] InvalidApiCredentials = 500,
        /// <summary>
        /// InvalidApiParameters through UnsupportedSignatureMethod take the values 501 to 504.
        /// </summary>
        [EnumMember] InvalidApiParameters,
        [EnumMember] InvalidApiToken,
        [EnumMember] AccessDelegationDenied,
        [EnumMember] UnsupportedSignatureMethod,

        // Enterprise Security Policy Exceptions
        [EnumMember] AuthenticationDomainDisabled = 900,
        /// <summary>
        /// ImpersonationDisabled is 901 and BlockedWhileImpersonated is 902.
        /// </summary>
        [EnumMember] ImpersonationDisabled,
        [EnumMember] BlockedWhileImpersonated,
        [EnumMember] BiometricProfileInvalid = 1000,
        [EnumMember] InvalidProfile = BiometricProfileInvalid,
        /// <summary>
        /// RegisterBiometrics is 1001.
        /// </summary>
        [EnumMember] RegisterBiometrics
    }
}
