using System;

namespace RalreLia.CreditScore
{
    /// <summary>
    /// Signature for handlers that receive credit-score enrollment signals.
    /// </summary>
    public delegate void CreditScoreEnrollmentDelegate(Object o, CreditScoreEnrollmentEventArgs e);

    /// <summary>
    /// Steps reported during enrollment. Values are implicit from zero, so reordering changes their
    /// numbers.
    /// </summary>
    public enum CreditScoreEnrollmentSignal
    {
        cseFeatureLocked,

        cseSFAProcess,

        cseNewUserProcess,

        cseUserAcceptedTerms,

        cseUserRejectedTerms,

        cseNewUserProcessExit,

        cseInvalidSSN,

        cseNewUserProcessFailure,

        cseNewUserProcessComplete
    }

    /// <summary>
    /// The user's standing with the credit-score service.
    /// </summary>
    public enum CreditScoreUserStatus
    {
        // SSN value is needed.
        csSSNNeeded,

        // SSN has previously been sent and we were enrolled previously, or we just enrolled with new SSN value.
        csEnrolled,

        // SSN has previously been resolved as an Unenrolled.
        csUnEnrolled,

        // User has explicitly opted out of the CreditScore service.
        csOptOut,

        // SSN was not good ... as in: format was not correct.
        csInvalid,

        csEnrollmentFeatureLockout
    }
}
