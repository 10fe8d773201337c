/*
 * Builds authentication requests for a mobile client, posts them to the server's login endpoints,
 * and routes each reply to the right screen. Each public entry point (password login, biometric
 * login, challenge answers, offer answers, password recovery) starts from
 * InitAuthenicationRequest, attaches a user and/or one challenge answer, and hands the request to
 * Authenticate. Authenticate posts to "login/authenticate" with ProcessResponse as the success
 * callback. ProcessResponse switches on the result: success replaces the root page, some results
 * go straight to a waiting recovery page, AuthComplete goes through ReviewChallenge to push the
 * page for the next challenge, and the rest become queued alerts. Challenge pages are kept in one
 * static list shared by every instance, and a slot is swapped for its NextHandler once that page
 * has been shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using Enterprise;
using Enterprise.Security;
using Enterprise.Security.Authentication;
using RalreLia.Authentication.ForgotPassword;
using RalreLia.Authentication.Offers;
using RalreLia.Config;
using RalreLia.Services;
using RalreLia.Helpers;

namespace RalreLia.Authentication
{
    /// <summary>
    /// Sends authentication calls on behalf of one page, Caller, which is passed to every Api call;
    /// ProcessResponse and ReviewChallenge then pick where a reply goes by the runtime type of that
    /// page.
    /// </summary>
    internal class AuthenticationClient : ApiClientBase
    {
        /// <summary>
        /// The page given here is passed to each Api call this client creates. Replies are routed
        /// by its type, and the unknown-challenge branch of Answer shows its alert on this page.
        /// </summary>
        internal AuthenticationClient(Page caller = null)
        {
            Caller = caller;
        }

        /// <summary>
        /// Hides the bar of the current NavigationPage before swapping it out, then makes a fresh
        /// LoginPage the root inside a new AppNavigation. The page is returned so callers can keep
        /// working with it. It is used for an Unauthorized reply from the splash page and after the
        /// logout alert in LogoutAfterMessage.
        /// </summary>
        internal static LoginPage ShowLogin()
        {
            LoginPage login = new LoginPage();
            if (App.Current.MainPage is NavigationPage currentPage)
            {
                NavigationPage.SetHasNavigationBar(currentPage, false);
            }
            App.Current.MainPage = new AppNavigation(login);
            return login;
        }

        /// <summary>
        /// Stamps the request's Channel from the running platform, with separate values for iOS and
        /// Android and a shared value for any other platform. A null request is ignored.
        /// Authenticate calls this unless it is in user-agreement mode, and ChangePassword and
        /// PasswordRecovery call it on their own request types.
        /// </summary>
        private void SetupRequest(AuthenticationRequest credentials)
        {
            if (credentials == null) return;
            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    credentials.Channel = "iphone.mobilebank.example";
                    break;
                case "Android":
                    credentials.Channel = "android.mobilebank.example";
                    break;
                default:
                    credentials.Channel = "mobile.mobilebank.example";
                    break;

            }
        }
        /// <summary>
        /// Only fills in the default loading text when none is set, so the text Authenticate
        /// assigns just before this call is kept. Every reply is sent to ProcessResponse, and the
        /// call is marked blocking.
        /// </summary>
        private void SetupMessage(Api<AuthenticationResponse> message)
        {
            message.LoadingMessage = message.LoadingMessage ?? AuthResource.Authenticating;
            message.OnSuccess = ProcessResponse;
            message.IsBlocking = true;
        }


        /// <summary>
        /// Plain password login: the biometric flags default to false and are reported as given, no
        /// challenge answer is attached, and Authenticate later adds the channel.
        /// </summary>
        public async Task Login(string principal, string password, bool _IsAvailable = false, bool _IsRegistered = false)
        {
            var message = InitAuthenicationRequest(_IsAvailable, _IsRegistered);
            message.User = new UserCredentials
            {
                PrincipalName = principal,
                Password = password
            };

            await Authenticate(message);
        }
        /// <summary>
        /// Every request carries a device profile: the stored unique ID as Tag, the two biometric
        /// flags, and the application name and version. The version stays null when
        /// Configuration.ApplicationVersion is null. Every entry point except the non-biometric
        /// AnswerOffer starts from this method.
        /// </summary>
        public Enterprise.Security.Authentication.AuthenticationRequest InitAuthenicationRequest(bool _IsAvailable, bool _IsRegistered)
        {
            return new Enterprise.Security.Authentication.AuthenticationRequest()
            {
                Device = new Enterprise.Security.DeviceProfile
                {
                    Tag = Settings.SytadorUniqueID,
                    Biometrics = new BiometricsAvailability { IsAvailable = _IsAvailable, IsRegistered = _IsRegistered },
                    Application = new DeviceComponent { Name = Configuration.ApplicationName, Version = Configuration.ApplicationVersion?.ToString() }
                }
            };
        }

        /// <summary>
        /// Biometric login sends no password. Both biometric flags are forced to true, and a
        /// "biometrics" answer carries the device name as Subject and the signed token in Verify.
        /// Unlike the certificate overload of Answer, no challenge Id is set.
        /// </summary>
        public async Task LoginBio(string principal, string jwtString)
        {
            var message = InitAuthenicationRequest(true, true);
            message.User = new UserCredentials
            {
                PrincipalName = principal,
            };

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer()
            {
                Type = "biometrics",
                Subject = App.UserDeviceName,
                Verify = jwtString,
            };

            message.Answers += credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Only a UserAgreementChallenge can be answered here. Any other challenge type shows an
        /// alert on Caller and sends nothing.
        /// </summary>
        public async Task Answer(Challenge issued, UserAgreementDecision answer)
        {
            ChallengeAnswer challengeAnswer = null;
            
            if (issued is Enterprise.Security.Authentication.Challenges.UserAgreementChallenge)
            {
                challengeAnswer = new Enterprise.Security.Authentication.Answers.UserAgreementAnswer
                {
                    Decision = answer
                };
            }
            if (challengeAnswer == null)
            {
                await Caller.DisplayAlert(AuthResource.UnknownChallengeTitle, AuthResource.UnknownChallengeBody, ApiResource.OK);
                return;
            }
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.Answers += challengeAnswer;
            // The last argument puts Authenticate in user-agreement mode, so only the answers are
            // posted under "answers" and the channel is not stamped. The loading text stays the
            // default because the message argument is null.
            await Authenticate(message, true, null, true);
        }

        /// <summary>
        /// Asks the server to deliver a code for the issued challenge. The answer has the
        /// challenge's Type and Id and the chosen contact as Subject, with no Verify value, so it
        /// requests a code rather than supplying one.
        /// </summary>
        public async Task Send(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, string contact)
        {
            // null contact will result in the bank contact channel
            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = issued.Type,
                Subject = contact
            };
            // Copying the issued Id ties the answer to the challenge it responds to.
            credentialsResponse.Id = issued.Id;
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.Answers += credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Submits the text the user typed (a code or other answer) in Verify, under the issued
        /// challenge's own Type and Id.
        /// </summary>
        public async Task Answer(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, string answer)
        {
            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = issued.Type,
                Verify = answer
            };
            credentialsResponse.Id = issued.Id;

            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.Answers += credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Answers a challenge with the biometric token in Verify and a certificate in Key. The
        /// Type is always "biometrics" whatever type the issued challenge has, and the device name
        /// is sent as Subject.
        /// </summary>
        public async Task Answer(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, string jwtString, string certString)
        {
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Id = issued.Id,
                Type = "biometrics",
                Subject = App.UserDeviceName,
                Verify = jwtString,
                Key = certString
            };

            message.Answers += credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Accepts or declines the issued challenge through the Accepted flag. It keeps the
        /// challenge's Type and Id and sends the device name as Subject.
        /// </summary>
        public async Task Answer(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, bool bAccept)
        {
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Id = issued.Id,
                Type = issued.Type,
                Subject = App.UserDeviceName,
                Accepted = bAccept
            };

            message.Answers += credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Without bInitiWitrhBio the request is a bare AuthenticationRequest with no device
        /// profile, and the answer type is fixed to "password". With it, the full profile is built
        /// and the issued challenge's Type is used. In both cases no Id is set.
        /// </summary>
        public async Task AnswerOffer(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, bool bAccept, bool bInitiWitrhBio = false)
        {
            Enterprise.Security.Authentication.AuthenticationRequest message = new Enterprise.Security.Authentication.AuthenticationRequest();
            if (bInitiWitrhBio)
            {
                message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            }
            // The answer collection is replaced before adding, so the request carries exactly this
            // one answer.
            message.Answers = new Enterprise.Security.Authentication.ChallengeAnswerCollection();
            Enterprise.Security.Authentication.Answers.CredentialsAnswer credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = bInitiWitrhBio ? issued.Type : "password",
                Accepted = bAccept
            };

            message.Answers += (Enterprise.Security.Authentication.ChallengeAnswer)credentialsResponse;
            await Authenticate(message);
        }
        /// <summary>
        /// Accepts or declines an add-email offer. The address goes in Subject and the nickname in
        /// Tag, under the issued challenge's Type.
        /// </summary>
        public async Task AnswerOffer(Enterprise.Security.Authentication.Challenges.CredentialsChallenge issued, bool bAccept, string _emailAddress, string _emailNickname)
        {
            Enterprise.Security.Authentication.AuthenticationRequest message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.Answers = new Enterprise.Security.Authentication.ChallengeAnswerCollection();
            Enterprise.Security.Authentication.Answers.CredentialsAnswer credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = issued.Type,
                Accepted = bAccept,
                Subject = _emailAddress,
                Tag = _emailNickname
            };

            message.Answers += (Enterprise.Security.Authentication.ChallengeAnswer)credentialsResponse;
            await Authenticate(message);
        }

        /// <summary>
        /// Shared sender for most flows. In normal mode the channel is stamped and the whole
        /// request is posted under "credentials". In user-agreement mode only credentials.Answers
        /// is posted, under "answers". Example: Answer(challenge, decision) passes true, so a body
        /// with just the answers reaches "login/authenticate". The reply is not returned. It
        /// arrives at ProcessResponse through the OnSuccess hook that SetupMessage sets.
        /// </summary>
        public async Task Authenticate(Enterprise.Security.Authentication.AuthenticationRequest credentials, bool bShowMessage = true, string message = null, bool bUserAgreement = false)
        {
            if (!bUserAgreement)
            {
                SetupRequest(credentials);
            }

            Api<AuthenticationResponse> api = Api<AuthenticationResponse>.Create(Caller, System.Net.Http.HttpMethod.Post, "login/authenticate");
            if (!bUserAgreement)
            {
                api.Add("credentials", credentials);
            }
            else
            {
                api.Add("answers", credentials.Answers);
            }

            api.ShowLoading = bShowMessage;
            // Set before SetupMessage, whose null check then keeps this value. With no message
            // given, the default authenticating text is used.
            api.LoadingMessage = message ?? AuthResource.Authenticating;
            SetupMessage(api);
            await api.Call();
        }

        /// <summary>
        /// First recovery step: the principal with a "password_recovery" answer that has no Verify.
        /// ReviewChallenge routes the reply to a recovery page when one is on top of the navigation
        /// stack.
        /// </summary>
        public async Task ForgotPassword(string principal)
        {
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.User = new UserCredentials()
            {
                PrincipalName = principal
            };

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = "password_recovery"
            };

            message.Answers += credentialsResponse;

            await Authenticate(message);
        }
        /// <summary>
        /// Second recovery step: the same principal and answer type, now with the temporary code in
        /// Verify.
        /// </summary>
        public async Task ForgotPasswordTempCode(string principal, string temp_password)
        {
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);
            message.User = new UserCredentials()
            {
                PrincipalName = principal
            };

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Type = "password_recovery",
                Verify = temp_password
            };

            message.Answers += credentialsResponse;

            await Authenticate(message);
        }
        /// <summary>
        /// Final recovery step: no user is attached, and a "password" answer with Id 0 carries the
        /// new password in Verify.
        /// </summary>
        public async Task ForgotPasswordReset(string new_password)
        {
            var message = InitAuthenicationRequest(App.IsBiometricsAvailable, App.IsBiometricsRegistered);

            ChallengeAnswer credentialsResponse = null;
            credentialsResponse = new Enterprise.Security.Authentication.Answers.CredentialsAnswer
            {
                Id = 0,
                Type = "password",
                Verify = new_password
            };

            message.Answers += credentialsResponse;

            await Authenticate(message);
        }

        /// <summary>
        /// Uses its own endpoint, but its reply goes through the same ProcessResponse routing and
        /// blocking setup. Since no loading text is set, SetupMessage supplies the default.
        /// </summary>
        public async Task ChangePassword(ChangePasswordRequest credentials)
        {
            SetupRequest(credentials);
            Api<AuthenticationResponse> api = Api<AuthenticationResponse>.Create(Caller, System.Net.Http.HttpMethod.Post, "login/password/change");
            api.Add("credentials", credentials);
            SetupMessage(api);
            await api.Call();
        }

        /// <summary>
        /// Same pattern as ChangePassword, posted to the recovery endpoint.
        /// </summary>
        public async Task PasswordRecovery(PasswordRecoveryRequest credentials)
        {
            SetupRequest(credentials);
            Api<AuthenticationResponse> api = Api<AuthenticationResponse>.Create(Caller, System.Net.Http.HttpMethod.Post, "login/recovery");
            api.Add("credentials", credentials);
            SetupMessage(api);
            await api.Call();
        }

        /// <summary>
        /// Logout does not use ProcessResponse: a successful acknowledgement goes to
        /// ApiCommon.LoggedOut. App.AutoBiometrics is set to the current time before the call is
        /// awaited, so it is set even if the call fails.
        /// </summary>
        public async Task Logout()
        {
            Api<Enterprise.ServiceModel.Ack> api = Api<Enterprise.ServiceModel.Ack>.Create(Caller, System.Net.Http.HttpMethod.Post, "login/logout");
            api.LoadingMessage = AuthResource.LoggingOut;
            api.OnSuccess = ApiCommon.LoggedOut<Enterprise.ServiceModel.Ack>;
            api.IsBlocking = true;
            App.AutoBiometrics = DateTime.Now;
            await api.Call();
        }


        /// <summary>
        /// Handles every authentication reply. The authenticated flag and the session cache are
        /// cleared first, whatever the outcome, and a missing result counts as Fail. Some results
        /// are handled fully in their own branch and return. ChallengeFail may be rewritten to
        /// another result, and anything not returned falls through to the alert table, then to
        /// per-message alerts, then to the final NoMatch or logged-out step.
        /// </summary>
        private void ProcessResponse(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            ApiCommon.Authenticated = false;           
            var result = response.Result ?? AuthenticationResult.Fail;
            SessionCache.Reset();

            // Check for Success
            if (result == AuthenticationResult.Success)
            {
                // The biometric activation page gets the response before ShowAuthenticatedSession
                // replaces the root page.
                if (message.Caller is RalreLia.Authentication.Offers.ActivateBioMetricsCSPage)
                {
                    ((ActivateBioMetricsCSPage)message.Caller).OnResponse(response);
                }
                ShowAuthenticatedSession(message.Caller);
                return;
            }
            else if (result == AuthenticationResult.Unauthorized)
            {
                // For Unauthorized, the splash page goes to login and the reset-password page gets
                // the server message. A LoginPage caller gets nothing further from this method,
                // and any other caller goes to ApiCommon.OnUnauthorized.
                if (message.Caller is SplashPage)
                {
                    ShowLogin();
                    return;
                }
                if (message.Caller is ResetForgotPasswordPage)
                {
                    ((ResetForgotPasswordPage)message.Caller).ProcessServerMessage(response);
                    return;
                }
                if (!(message.Caller is LoginPage))
                {
                    ApiCommon.OnUnauthorized(message, response);
                }
                return;
            }
            else if (result == AuthenticationResult.PasswordChange)
            {
                // PasswordChange goes straight to whichever recovery page made the call. From any
                // other caller it falls through to the alert table below.
                if (message.Caller is ResetForgotPasswordPage)
                {
                    ((ResetForgotPasswordPage)message.Caller).ProcessServerMessage(response);
                    return;
                }
                else if (message.Caller is RequestTemporaryPasswordPage)
                {
                    ((RequestTemporaryPasswordPage)message.Caller).ProcessServerMessage(response);
                    return;
                }
            }
            else if (result == AuthenticationResult.ChallengeFail)
            {
                // Rewrites the result used for the alert lookup. Challenges still present (a null
                // list counts as none) become ChallengeRequired. Otherwise, if biometrics is both
                // available and registered, the result becomes RegisterBiometrics. Otherwise it
                // stays ChallengeFail. Example: ChallengeFail with one challenge is looked up as
                // ChallengeRequired.
                if (response.Challenges?.Count > 0)
                {
                    result = AuthenticationResult.ChallengeRequired;
                }
                else if (App.IsBiometricsAvailable && App.IsBiometricsRegistered)
                {
                    result = AuthenticationResult.RegisterBiometrics;
                }
            }
            else if (result == AuthenticationResult.AuthComplete)
            {
                // A reply ReviewChallenge routed ends here, and the biometric activation page is
                // also told of it. An unrouted AuthComplete falls through to the alert table.
                if (ReviewChallenge(message, response))
                {
                    if (message.Caller is RalreLia.Authentication.Offers.ActivateBioMetricsCSPage)
                    {
                        ((ActivateBioMetricsCSPage)message.Caller).OnResponse(response);
                    }
                    return;
                }
            }

            // Is Authentication done
            if (AuthenticationAlert.Alerts.TryGetValue(result, out AuthenticationAlert alert))
            {
                // A password-change demand raised from the security-question page shows the
                // server's first message and then logs out through LogoutAfterMessage, instead of
                // showing the standard alert.
                if (result == AuthenticationResult.PasswordChange && message.Caller is SecurityChallengeEntryPage && response.Messages != null && response.Messages.Count > 0)
                {
                    ApiAlertQueue.Enqueue(alert.Title, response.Messages[0].Message, null, LogoutAfterMessage);
                    return;
                }
                alert.DisplayAlert(message, response);
                return;
            }

            // Service handled message
            ShowMessages(message, response);

            // NoMatch while not authenticated adds a generic unexpected-message alert. Every other
            // remaining result is handed to ApiCommon.LoggedOut.
            if (result == AuthenticationResult.NoMatch && !ApiCommon.Authenticated)
            {
                ApiAlertQueue.Enqueue(AuthResource.UnexpectedMessageTitle, AuthResource.UnexpectedMessageBody);
            }
            else
            {
                ApiCommon.LoggedOut(message, response);
            }
        }

        /// <summary>
        /// Alert callback used after a forced password change: it resets ApiCommon state, returns
        /// to a fresh login root, and returns true in every case.
        /// </summary>
        private bool LogoutAfterMessage()
        {
            ApiCommon.Reset();
            ShowLogin();
            return true;
        }
        /// <summary>
        /// Queues one alert per server message, in order. A null severity is treated as
        /// Informational. Critical and Error share the error title, Warning gets the warning title,
        /// and anything else, None included, gets the information title.
        /// </summary>
        private void ShowMessages(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            if (response.Messages == null || response.Messages.Count == 0) return;

            foreach (var authMessage in response.Messages)
            {
                string title;
                switch (authMessage.Severity ?? MessageSeverity.Informational)
                {
                    case MessageSeverity.Critical:
                    case MessageSeverity.Error:
                        title = AuthResource.ErrorMessageTitle;
                        break;
                    case MessageSeverity.Warning:
                        title = AuthResource.WarningMessageTitle;
                        break;
                    default:
                        title = AuthResource.InformationMessageTitle;
                        break;
                }
                ApiAlertQueue.Enqueue(title, authMessage.Message);
            }
        }

        /// <summary>
        /// This returns true when the response has been routed to a page or an alert queued, and
        /// false when ProcessResponse should keep going. Challenges may be null or empty, which
        /// returns false.
        /// </summary>
        private bool ReviewChallenge(Api<AuthenticationResponse> message, AuthenticationResponse response)
        {
            if (response.Challenges == null || response.Challenges.Count == 0) return false;

            // The first challenge is the default target. It may be replaced by a setup password
            // challenge further down.
            Enterprise.Security.Authentication.Challenge challenge = response.Challenges[0];
            // Both stacks are read once from the current root page before any navigation happens
            // here.
            IReadOnlyList<Page> navStack = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack;
            IReadOnlyList<Page> modalStack = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack;
            // First pass: scans every challenge for special setup and recovery cases and stops at
            // the first that routes the reply.
            foreach (Enterprise.Security.Authentication.Challenge test in response.Challenges)
            {
                if (test is Enterprise.Security.Authentication.Challenges.CredentialsChallenge credentialsChallenge)
                {
                    if (credentialsChallenge.ForSetup == true)
                    {
                        // A security-question setup challenge is not shown as a page. An error is
                        // queued, and the same title and text are stored on App as the
                        // kill-session strings.
                        if (credentialsChallenge.Type.Equals("question"))
                        {
                            ApiAlertQueue.Enqueue(AuthResource.ErrorMessageTitle, AuthResource.UpdateSecurityQuestions);

                            App.KillSessionMessageString = AuthResource.UpdateSecurityQuestions;
                            App.KillSessionTitleString = AuthResource.ErrorMessageTitle;
                            return true;
                        }
                        else if (credentialsChallenge.Type.Equals("password") && navStack.Count > 0 && navStack[navStack.Count - 1] is ResetForgotPasswordPage)
                        {
                            if (modalStack.Count > 0)
                            {
                                modalStack[modalStack.Count - 1].Navigation.PopModalAsync(App.IsAnimationEnabled);
                            }
                            ((ResetForgotPasswordPage)navStack[navStack.Count - 1]).ProcessServerMessage(response);
                            return true;
                        }
                        else if (credentialsChallenge.Type.Equals("otp_email") && message.Caller.GetType() == typeof(AddEmailOfferPage) && response.Messages != null && response.Messages.Count > 0)
                        {
                            ((AddEmailOfferPage)message.Caller).AddEmailFailure(response.Messages[0].Message);
                            return true;
                        }
                    }
                    else if (credentialsChallenge.Type.Equals("password_recovery") && navStack.Count > 0)
                    {
                        if (navStack[navStack.Count - 1] is RequestTemporaryPasswordPage)
                        {
                            if (modalStack.Count > 0)
                            {
                                modalStack[modalStack.Count - 1].Navigation.PopModalAsync(App.IsAnimationEnabled);
                            }
                            ((RequestTemporaryPasswordPage)navStack[navStack.Count - 1]).ProcessServerMessage(response);
                            return true;
                        }
                        else if (navStack[navStack.Count - 1] is ResetForgotPasswordPage)
                        {
                            if (modalStack.Count > 0)
                            {
                                modalStack[modalStack.Count - 1].Navigation.PopModalAsync(App.IsAnimationEnabled);
                            }
                            // A first message with no severity is not passed on. Only a
                            // None severity message is passed on here. Anything else falls through
                            // to the general routing.
                            if (response.Messages != null && response.Messages.Count > 0 && response.Messages[0].Severity == Enterprise.Security.Authentication.MessageSeverity.None)
                            {
                                ((ResetForgotPasswordPage)navStack[navStack.Count - 1]).ProcessServerMessage(response);
                                return true;
                            }
                        }
                    }
                }
            }

            // Several challenges led by a non-setup credentials challenge open a
            // WildCardChallengePage modally, animated except on Android. If the caller already is
            // one, it refreshes its own stack, and its result, possibly false, is returned
            // instead.
            if (response.Challenges.Count > 1 && challenge is Enterprise.Security.Authentication.Challenges.CredentialsChallenge credential && credential.ForSetup != true)
            {
                if (message.Caller.GetType() != typeof(WildCardChallengePage))
                {
                    ModalNavigation navigation = new ModalNavigation(new WildCardChallengePage(response));
                    message.Caller.Navigation.PushModalAsync(navigation, Xamarin.Forms.Device.RuntimePlatform ==
                        Xamarin.Forms.Device.Android ? false : true);
                }
                else
                {
                    return ((WildCardChallengePage)message.Caller).ResetChallengeStack(response);
                }
                return true;
            }

            // A message of type "otp_code" or "must_agree" is copied onto the first challenge,
            // when that is a credentials challenge, and the challenge is marked Sent so the page
            // shown next can display that text.
            AuthenticationMessage OTP = response.Messages?.Find(o => o.Type == "otp_code" || o.Type == "must_agree");
            if (OTP != null)
            {
                if (challenge is Enterprise.Security.Authentication.Challenges.CredentialsChallenge otpChallenge)
                {
                    otpChallenge.Message = OTP.Message;
                    otpChallenge.Sent = true;
                }
            }

            // A caller that can handle challenges itself gets the first chance, before any page
            // from the shared list.
            if (message.Caller is IChallengeHandler handler)
            {
                if (handler.TryChallenge(message.Caller, challenge))
                    return true;
            };
            // Among several challenges, the first setup password challenge takes priority.
            // Example: for [user agreement, setup password] the password challenge is passed to
            // the handlers.
            if (response.Challenges.Count > 1)
            {
                for (int i = 0; i < response.Challenges.Count; i++)
                {
                    if (response.Challenges[i] is Enterprise.Security.Authentication.Challenges.CredentialsChallenge credentialsChallenge && credentialsChallenge.ForSetup == true && credentialsChallenge.Type.Equals("password"))
                    {
                        challenge = response.Challenges[i];
                        break;
                    }
                }
            }
            // Handlers are tried in list order, and the first that accepts the challenge is shown.
            // From the splash page it becomes the root in AppNavigation, and from any other caller
            // it is pushed modally. Its slot is then replaced with NextHandler(), so later
            // challenges use that returned instance instead of the page just shown.
            for (int i = 0; i < _challengeHandlers.Count; i++)
            {
                IChallengeHandler ch = _challengeHandlers[i];
                if (ch.TryChallenge(message.Caller, challenge))
                {
                    if (!(message.Caller is SplashPage))
                    {
                        // On Android, a pending change-password toast flag moves to the general
                        // flag when the caller is the change-password page, and is cleared so it
                        // is handed over only once.
                        if (message.Caller.GetType() == typeof(ChangePasswordChallengeAndFeaturePage) && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                        {
                            if (App.DisplayChangePasswordToastMessageForAndroid)
                            {
                                App.DisplayChangePasswordToastMessage = true;
                                App.DisplayChangePasswordToastMessageForAndroid = false;
                            }
                        }

                        ModalNavigation navigation = new ModalNavigation((Page)ch);
                        message.Caller.Navigation.PushModalAsync(navigation, Xamarin.Forms.Device.RuntimePlatform ==
                            Xamarin.Forms.Device.Android ? false : true);
                    }
                    else
                    {
                        AppNavigation navigation = new AppNavigation((Page)ch);
                        Xamarin.Forms.Application.Current.MainPage = navigation;
                    }
                    _challengeHandlers[i] = ch.NextHandler();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marks the session authenticated and replaces the root with the account overview inside
        /// the top navigation. The biometric failure count is reset only when the login page made
        /// the call.
        /// </summary>
        private void ShowAuthenticatedSession(Xamarin.Forms.Page caller)
        {          
            ApiCommon.Authenticated = true;
            Xamarin.Forms.Application.Current.MainPage = new SYMEREXTopAppNavigation(new AccountOverviewPage());
            if (caller is LoginPage)
            {
                App.BiometricsFailedCount = 0;
            }
        }

        /// <summary>
        /// Static, so every client instance shares these page instances and their NextHandler
        /// replacements. The order sets which handler gets the first chance at a challenge.
        /// </summary>
        private static List<IChallengeHandler> _challengeHandlers = new List<IChallengeHandler>{
            new RequestCodePage(),
            new ListChallengeContactsPage(),
            new SecurityChallengeEntryPage(),
            new UserAgreementChallengePage(),
            new RalreLia.Authentication.Offers.ActivateBioMetricsCSPage(),
            new ChangePasswordChallengeAndFeaturePage(),
            new AddEmailOfferPage()
        };

    }

}
