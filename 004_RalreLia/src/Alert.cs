/*
 * Enumerates the alert conditions the app can report, covering credential and access-code
 * failures, locked or disabled online access, and session endings.
 */
namespace RalreLia
{
    /// <summary>
    /// Represents the alert
    /// </summary>
    public enum Alert
    {
        InvalidCredentials,
        SecurityQuestionsMustBeUpdated,
        ChangePassword,
        OnlineAccessLocked,
        OnlineAccessLockedTemporary,
        OnlineAccessDisabled,
        InvalidCode ,
        ChallengeExpired,
        AccessCodeSent,
        LogOutSession,
        IncorrectAnswer,
        SessionTimeOut
    }
}
