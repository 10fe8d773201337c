/*
 * Holds one prebuilt alert for each of several authentication result codes, with title, body,
 * button text and two logout flags. Callers look up an AuthenticationAlert by AuthenticationResult
 * in Alerts and call DisplayAlert with the API call and its response. DisplayAlert queues the
 * alert text through ApiAlertQueue, preferring message text from the server response over the
 * stored body. Depending on the flags, it then passes the call to ApiCommon.LoggedOut.
 */
using System.Collections.Generic;
using Enterprise.Security.Authentication;
using RalreLia.Services;

namespace RalreLia.Authentication
{
    internal class AuthenticationAlert
    {
        /// <summary>
        /// Built once by the static initializer, so every lookup shares the same instances. Results
        /// not listed in InitAlerts have no entry.
        /// </summary>
        internal static Dictionary<AuthenticationResult, AuthenticationAlert> Alerts { get; private set;} = InitAlerts();

        internal string Title { get; set;}
        internal string Body  { get; set;}
        internal string Button { get; set;}
        /// <summary>
        /// Logout forces a logout for every response. SecondFactorLogout forces one only when the
        /// call came from a challenge handler.
        /// </summary>
        internal bool Logout { get; set;}
        internal bool SecondFactorLogout { get; set;}

        /// <summary>
        /// The response must not be null, because its members are read at once. If it has two
        /// Messages, two alerts are queued with the same Title and Button. With no Messages, a
        /// non-empty Message is used, and otherwise the stored Body.
        /// </summary>
        internal void DisplayAlert(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            if (response.Messages != null && response.Messages.Count > 0)
            {
                foreach (var authenticationMessage in response.Messages)
                {
                    ApiAlertQueue.Enqueue(Title, authenticationMessage.Message, Button);
                }
            }
            else if (!string.IsNullOrEmpty(response.Message))
            {
                ApiAlertQueue.Enqueue(Title, response.Message, Button);
            }
            else
            {
                ApiAlertQueue.Enqueue(Title, Body, Button);
            }

            // For example, AccountLocked has Logout false and SecondFactorLogout true, so it logs
            // out only inside a challenge. ChangePassword logs out in every case.
            if (Logout || (SecondFactorLogout && InChallenge(message)))
            {
                ApiCommon.LoggedOut(message, response);
            }
        }

        private bool InChallenge(Api<AuthenticationResponse> message)
        {
            // A null Caller gives false.
            return message.Caller is IChallengeHandler;
        }

        /// <summary>
        /// None of the thirteen entries supplies a button, so every alert falls back to
        /// ApiResource.OK.
        /// </summary>
        private static Dictionary<AuthenticationResult, AuthenticationAlert> InitAlerts()
        {
            return new Dictionary<AuthenticationResult, AuthenticationAlert>
            {
                { AuthenticationResult.InvalidCredentials,      Init(AuthResource.InvalidCredentialsTitle, AuthResource.InvalidCredentialsBody) },
                { AuthenticationResult.AccountLocked,           Init(AuthResource.AccountLockedTitle, AuthResource.AccountLockedBody, logout: false, secondLogout: true) },
                { AuthenticationResult.AccountDisabled,         Init(AuthResource.AccountDisabledTitle, AuthResource.AccountDisabledBody, logout: false, secondLogout: true)  },
                { AuthenticationResult.AccountExpired,          Init(AuthResource.AccountExpiredTitle, AuthResource.AccountExpiredBody, logout: false, secondLogout: true)  },
                { AuthenticationResult.RegionBlocked,           Init(AuthResource.RegionBlockedTitle, AuthResource.RegionBlockedBody, logout: false, secondLogout: true)  },
                { AuthenticationResult.Unsupported,             Init(AuthResource.UnsupportedTitle, AuthResource.UnsupportedBody, logout: false, secondLogout: true) },
                { AuthenticationResult.ChangePassword,          Init(AuthResource.ChangePasswordTitle, AuthResource.ChangePasswordBody, logout: true) },
                { AuthenticationResult.PasswordExpired,         Init(AuthResource.PasswordExpiredTitle, AuthResource.PasswordExpiredBody, logout: true) },
                { AuthenticationResult.WeakCredentials,         Init(AuthResource.WeakCredentialsTitle, AuthResource.WeakCredentialsBody) },
                { AuthenticationResult.Incorrect,               Init(AuthResource.InvalidAnswerTitle, AuthResource.InvalidAnswerBody) },
                { AuthenticationResult.Expired,                 Init(AuthResource.ChallengeExpiredTitle, AuthResource.ChallengeExpiredBody, logout: true) },
                { AuthenticationResult.Failed,                  Init(AuthResource.CannotIssueTitle, AuthResource.CannotIssueBody, logout: true) },
                { AuthenticationResult.InvalidProfile,          Init(AuthResource.BiometricProfileInvalidTitle, AuthResource.BiometricProfileInvalidBody) }
            };
        }

        /// <summary>
        /// A null, empty or whitespace button falls back to ApiResource.OK. Both logout flags
        /// default to false, so an entry that passes neither flag never logs the user out.
        /// </summary>
        private static AuthenticationAlert Init(string title, string body, string button = null, bool logout = false, bool secondLogout = false)
        {
            return new AuthenticationAlert
            {
                Title = title,
                Body = body,
                Button = !string.IsNullOrWhiteSpace(button) ? button : ApiResource.OK,
                Logout = logout,
                SecondFactorLogout = secondLogout
            };
        }
    }
}
