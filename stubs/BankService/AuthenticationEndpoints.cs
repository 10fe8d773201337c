// Stand-in for the bank's online service (stubs/BankService): sign-in, challenges, recovery, sign-out.
using System;
using System.Linq;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Answers;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.ServiceModel;
using Microsoft.AspNetCore.Builder;

namespace BankService
{
    public static class AuthenticationEndpoints
    {
        public const int PasswordAttempts = 5;
        public const int AnswerAttempts = 3;
        public static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(5);

        public static void Map(WebApplication app)
        {
            app.Api<AuthenticationResponse>("POST", "login/authenticate", Authenticate, auth: false);
            app.Api<Ack>("POST", "login/logout", Logout, auth: false);
            app.Api<AuthenticationResponse>("POST", "login/password/change", ChangePassword);
            app.Api<AuthenticationResponse>("POST", "login/recovery", Recovery, auth: false);
        }

        /// <summary>
        /// The result names are the app's (AuthenticationClient, AuthenticationAlert); they are looked up
        /// by name so the service follows the contract's enumeration as it stands.
        /// </summary>
        public static AuthenticationResult Result(string name)
        {
            // The app's name first, then the contract's older name for the same outcome.
            switch (name)
            {
                case "Success": return Contract.Named<AuthenticationResult>(name, "Authenticated");
                case "AuthComplete": return Contract.Named<AuthenticationResult>(name, "Challenge");
                case "Challenge": return Contract.Named<AuthenticationResult>(name, "AuthComplete");
                case "Unauthorized": return Contract.Named<AuthenticationResult>(name, "MustAuthenticate");
                case "AccountLocked": return Contract.Named<AuthenticationResult>(name, "AccountLockedOut");
                case "Incorrect": return Contract.Named<AuthenticationResult>(name, "InvalidChallengeAnswer");
                case "Invalid": return Contract.Named<AuthenticationResult>(name, "InvalidChallengeAnswer");
                case "Expired": return Contract.Named<AuthenticationResult>(name, "ChallengeExpired");
                case "PasswordChange": return Contract.Named<AuthenticationResult>(name, "PasswordRecovery");
                case "WeakCredentials": return Contract.Named<AuthenticationResult>(name, "CredentialsDoNotMeetRequirements");
                case "InvalidProfile": return Contract.Named<AuthenticationResult>(name, "BiometricProfileInvalid");
                default: return Enum.Parse<AuthenticationResult>(name);
            }
        }

        public static MessageSeverity Severity(string name) =>
            name == "Info" ? Contract.Named<MessageSeverity>("Info", "Information", "Informational") : Contract.Named<MessageSeverity>(name);

        private static AuthenticationResponse Answer(string result, string message = null, string severity = "Error", string type = null)
        {
            var response = new AuthenticationResponse { Result = Result(result) };
            if (message != null)
            {
                response.Messages.Add(new AuthenticationMessage { Message = message, Severity = Severity(severity), Type = type });
            }
            return response;
        }

        private static AuthenticationResponse Authenticate(Call c)
        {
            if (!c.Has("credentials") && !c.Has("answers"))
            {
                return Restart(c);
            }
            var request = c.Arg<AuthenticationRequest>("credentials") ?? new AuthenticationRequest();
            var answers = request.Answers ?? c.Arg<ChallengeAnswerCollection>("answers") ?? new ChallengeAnswerCollection();
            var answer = answers.OfType<CredentialsAnswer>().FirstOrDefault();
            var principal = request.User?.PrincipalName;
            if (c.Session?.Pending?.Purpose == "offer" && answer != null)
            {
                return AnswerOffer(c, answer);
            }

            if (answer != null && answer.Type == "biometrics")
            {
                c.Device = request.Device;
                return CredentialEndpoints.BiometricSignIn(c, principal, answer);
            }
            if (answer != null && answer.Type == "password_recovery")
            {
                return answer.Verify == null ? StartRecovery(c, principal) : VerifyRecovery(c, principal, answer.Verify);
            }
            if (answer != null && answer.Type == "password" && c.Session?.Pending?.Purpose == "recovery")
            {
                return FinishRecovery(c, answer.Verify);
            }
            if (request.User != null && answer == null)
            {
                c.Device = request.Device;
                return SignIn(c, principal, request.User.Password);
            }
            if (answer != null)
            {
                c.Device = request.Device;
                return AnswerChallenge(c, answer);
            }
            if (c.User != null)
            {
                return StepUp(c);
            }
            throw new Fault(400, "Enter your username and password.");
        }

        /// <summary>
        /// An empty sign-in request: the login page opening, or the app resuming after its idle
        /// timeout. Either way the user must sign in again; any signed-in session ends here.
        /// </summary>
        private static AuthenticationResponse Restart(Call c)
        {
            var hadSession = c.User != null || c.SessionExpired;
            if (c.User != null)
            {
                Console.WriteLine($"[bank] {c.User.Username}'s session ended on resume");
            }
            c.EndSession(removeCookie: false);
            c.EnsureSession();
            var response = Answer("Unauthorized");
            response.Message = hadSession ? Wire.SessionExpiredMessage : null;
            return response;
        }

        private static AuthenticationResponse SignIn(Call c, string principal, string password)
        {
            if (string.IsNullOrWhiteSpace(principal) || string.IsNullOrEmpty(password))
            {
                return Answer("InvalidCredentials", "Enter your username and password.");
            }
            var user = c.Bank.FindUser(principal);
            if (user != null && user.Locked)
            {
                return Answer("AccountLocked", "Your account is locked after too many failed sign-in attempts. Please call us to unlock it.");
            }
            if (user == null || user.Password != password)
            {
                if (user != null && ++user.FailedPasswords >= PasswordAttempts)
                {
                    user.Locked = true;
                    Console.WriteLine($"[bank] {user.Username} locked after {PasswordAttempts} wrong passwords");
                    return Answer("AccountLocked", "Your account is locked after too many failed sign-in attempts. Please call us to unlock it.");
                }
                return Answer("InvalidCredentials", "The username or password you entered is incorrect.");
            }

            user.FailedPasswords = 0;
            var session = c.EnsureSession();
            session.Bag["device"] = c.Device;
            session.User = user;
            session.Authenticated = false;
            session.Pending = null;

            switch (user.Challenge)
            {
                case "question":
                    return IssueQuestion(c, user);
                case "otp":
                    return IssueCodeChoice(c, user);
                default:
                    return Complete(c, user);
            }
        }

        private static AuthenticationResponse IssueQuestion(Call c, UserRecord user, string purpose = "login")
        {
            var index = Random.Shared.Next(user.Questions.Count);
            var pending = new PendingChallenge { Id = c.Bank.NextId(), Type = "question", User = user, QuestionIndex = index, Issued = DateTime.UtcNow, Purpose = purpose };
            c.Session.Pending = pending;
            var response = Answer(ChallengeResult(purpose));
            response.Challenges.Add(new CredentialsChallenge
            {
                Id = pending.Id,
                IsRequired = true,
                Type = "question",
                Subject = user.Questions[index].Question,
                Explanation = "For your security, answer the question below.",
                Issued = DateTime.Now,
            });
            return response;
        }

        /// <summary>A one-time code challenge, not sent yet: the app lists the contacts to choose from.</summary>
        private static AuthenticationResponse IssueCodeChoice(Call c, UserRecord user, string purpose = "login")
        {
            var pending = new PendingChallenge { Id = c.Bank.NextId(), Type = "otp_email", User = user, Issued = DateTime.UtcNow, Purpose = purpose };
            c.Session.Pending = pending;
            var options = new ChallengeOptionCollection();
            foreach (var email in user.Emails.Where(e => e.Verified))
            {
                options.Add(new ChallengeOption { Id = "email:" + email.Id, Type = "email", Description = MaskEmail(email.Address) });
            }
            foreach (var phone in user.Phones.Where(p => p.Verified && p.SmsEnabled))
            {
                options.Add(new ChallengeOption { Id = "phone:" + phone.Id, Type = "phone", Description = MaskPhone(phone.Number) });
            }
            var response = Answer(ChallengeResult(purpose));
            response.Challenges.Add(new CredentialsChallenge
            {
                Id = pending.Id,
                IsRequired = true,
                Type = "otp_email",
                Sent = false,
                Options = options,
                Explanation = "We need to send you a one-time access code.",
                Issued = DateTime.Now,
            });
            return response;
        }

        private static AuthenticationResponse AnswerChallenge(Call c, CredentialsAnswer answer)
        {
            var pending = c.Session?.Pending;
            if (pending == null || pending.Purpose == "recovery")
            {
                return Answer("Expired", "Your sign-in has expired. Please sign in again.");
            }
            var user = pending.User;

            if (pending.Type == "question")
            {
                var expected = user.Questions[pending.QuestionIndex].Answer;
                if (string.Equals((answer.Verify ?? string.Empty).Trim(), expected, StringComparison.OrdinalIgnoreCase))
                {
                    return Complete(c, user, pending.Purpose);
                }
                return Wrong(c, pending, "That answer is not correct.");
            }

            // One-time code: an answer with a contact and no code asks for the code to be sent there.
            if (string.IsNullOrEmpty(answer.Verify))
            {
                return SendCode(c, pending, answer.Subject);
            }
            if (pending.Code == null)
            {
                return Answer("Incorrect", "Request a code first.");
            }
            if (DateTime.UtcNow - pending.Issued > CodeLifetime)
            {
                c.Session.Pending = null;
                return Answer("Expired", "Your access code has expired. Please sign in again.");
            }
            if (answer.Verify.Trim() == pending.Code)
            {
                return Complete(c, user, pending.Purpose);
            }
            return Wrong(c, pending, "The access code you entered is not correct.");
        }

        private static AuthenticationResponse SendCode(Call c, PendingChallenge pending, string contact)
        {
            var user = pending.User;
            string destination;
            string type;
            var phone = contact != null && contact.StartsWith("phone:") ? user.Phones.FirstOrDefault(p => "phone:" + p.Id == contact && p.SmsEnabled) : null;
            if (phone != null)
            {
                destination = MaskPhone(phone.Number);
                type = "otp_sms";
            }
            else
            {
                // No contact (or an unknown one) goes to the bank's contact of record: the primary email.
                var email = user.Emails.FirstOrDefault(e => "email:" + e.Id == contact) ?? user.Emails.FirstOrDefault(e => e.Primary) ?? user.Emails.First();
                destination = MaskEmail(email.Address);
                type = "otp_email";
            }
            pending.Code = BankStore.NewCode();
            pending.Issued = DateTime.UtcNow;
            pending.SentTo = destination;
            pending.Type = type;
            pending.Tries = 0;
            user.LastAccessCode = pending.Code;
            Console.WriteLine($"[bank] one-time access code for {user.Username} (sent to {destination}): {pending.Code}");

            var text = $"We sent an access code to {destination}. It expires in {CodeLifetime.TotalMinutes:0} minutes.";
            var response = Answer(ChallengeResult(pending.Purpose), text, "Info", "otp_code");
            response.Challenges.Add(new CredentialsChallenge
            {
                Id = pending.Id,
                IsRequired = true,
                Type = type,
                Sent = true,
                Message = text,
                Subject = destination,
                ExpiresIn = (long)CodeLifetime.TotalSeconds,
                Issued = DateTime.Now,
            });
            return response;
        }

        private static AuthenticationResponse Wrong(Call c, PendingChallenge pending, string message)
        {
            if (++pending.Tries >= AnswerAttempts)
            {
                if (pending.Purpose == "western_union")
                {
                    c.Session.Pending = null;
                    return Answer("Expired", "Too many incorrect answers. Please try again later.");
                }
                c.EndSession();
                return Answer("Expired", "Too many incorrect answers. Please sign in again.");
            }
            return Answer("Incorrect", message);
        }

        /// <summary>
        /// The result that carries a challenge: the sign-in pages look for the app's name for it, the
        /// Western Union pages for the contract's (WesternUnionClient.ProcessResponse).
        /// </summary>
        private static string ChallengeResult(string purpose) => purpose == "western_union" ? "Challenge" : "AuthComplete";

        /// <summary>
        /// A signed-in user asks to confirm who they are again before sending money (Western Union):
        /// the same challenge as at sign-in, answered with the sequence token handed out here.
        /// </summary>
        private static AuthenticationResponse StepUp(Call c)
        {
            var user = c.User;
            AuthenticationResponse response;
            switch (user.Challenge)
            {
                case "question":
                    response = IssueQuestion(c, user, "western_union");
                    break;
                case "otp":
                    response = IssueCodeChoice(c, user, "western_union");
                    break;
                default:
                    return Complete(c, user, "western_union");
            }
            response.Result = Contract.Named<AuthenticationResult>("Challenge", "AuthComplete");
            response.Sequence = new Enterprise.Security.SecurityToken { Value = c.Session.Pending.Id.ToString(), Context = "western_union", Expires = DateTime.UtcNow.AddMinutes(10) };
            return response;
        }

        public const string TrustedKey = "western_union_trusted";

        private static AuthenticationResponse Complete(Call c, UserRecord user, string purpose = "login")
        {
            if (purpose == "western_union")
            {
                c.Session.Pending = null;
                c.Session.Bag[TrustedKey] = DateTime.UtcNow;
                Console.WriteLine($"[bank] {user.Username} confirmed identity for Western Union");
                return new AuthenticationResponse { Result = Contract.Named<AuthenticationResult>("Authenticated", "Success") };
            }

            var offer = purpose == "login" ? Offer(c, user) : null;
            if (offer != null)
            {
                return offer;
            }
            var session = c.EnsureSession();
            session.User = user;
            session.Pending = null;
            session.Authenticated = true;
            Console.WriteLine($"[bank] {user.Username} signed in");
            return Answer("Success");
        }

        /// <summary>
        /// Offers made once the user has proved who they are, before the session opens: turning on
        /// biometric sign-in on a device that can (and hasn't), and adding an email address when the
        /// profile has none. Each is offered until taken or declined.
        /// </summary>
        private static AuthenticationResponse Offer(Call c, UserRecord user)
        {
            string type = null;
            bool? forSetup = null;
            var device = c.Device ?? (c.Session != null && c.Session.Bag.TryGetValue("device", out var signedInWith) ? signedInWith as Enterprise.Security.DeviceProfile : null);
            var biometrics = device?.Biometrics;
            if (biometrics?.IsAvailable == true && biometrics.IsRegistered != true && user.Credentials.Count == 0 && !user.DeclinedOffers.Contains("biometrics"))
            {
                type = "biometrics";
            }
            else if (user.Emails.Count == 0 && !user.DeclinedOffers.Contains("email"))
            {
                type = "otp_email";
                forSetup = true;
            }
            if (type == null)
            {
                return null;
            }
            var session = c.EnsureSession();
            session.User = user;
            session.Authenticated = false;
            session.Pending = new PendingChallenge { Id = c.Bank.NextId(), Type = type, User = user, Issued = DateTime.UtcNow, Purpose = "offer" };
            var response = Answer("AuthComplete");
            response.Challenges.Add(new CredentialsChallenge { Id = session.Pending.Id, Type = type, ForSetup = forSetup, Sent = false, IsRequired = false });
            return response;
        }

        /// <summary>The user takes or declines an offer; either way the sign-in then completes.</summary>
        private static AuthenticationResponse AnswerOffer(Call c, CredentialsAnswer answer)
        {
            var pending = c.Session.Pending;
            var user = pending.User;
            if (pending.Type == "biometrics" && answer.Accepted != false && !string.IsNullOrEmpty(answer.Key))
            {
                if (!CredentialEndpoints.Verify(answer.Verify, answer.Key, out var reason))
                {
                    return Answer("InvalidProfile", "Biometric sign-in could not be turned on: " + reason);
                }
                var tag = CredentialEndpoints.DeviceTag(c);
                user.Credentials.RemoveAll(r => r.Tag == tag);
                user.Credentials.Add(new CredentialRecord { Id = c.Bank.NextId(), Device = answer.Subject, Tag = tag, Key = answer.Key, Created = DateTime.Now });
                Console.WriteLine($"[bank] {user.Username} registered biometrics on {answer.Subject}");
            }
            else if (pending.Type == "otp_email" && answer.Accepted == true && !string.IsNullOrWhiteSpace(answer.Subject))
            {
                var address = answer.Subject.Trim();
                if (!System.Net.Mail.MailAddress.TryCreate(address, out var parsed) || parsed.Address != address)
                {
                    var refused = Answer("AuthComplete", "Enter a valid email address.");
                    refused.Challenges.Add(new CredentialsChallenge { Id = pending.Id, Type = pending.Type, ForSetup = true, Sent = false });
                    return refused;
                }
                var email = new EmailRecord { Id = user.Emails.Select(e => e.Id).DefaultIfEmpty().Max() + 1, Address = address, Nickname = answer.Tag, Primary = true };
                user.Emails.Add(email);
                ContactEndpoints.SendConfirmation(c, user, email);
            }
            else
            {
                user.DeclinedOffers.Add(pending.Type == "biometrics" ? "biometrics" : "email");
            }
            c.Session.Pending = null;
            return Complete(c, user);
        }

        /// <summary>Forgot password: a temporary password, made per request, goes to the user's email (the console).</summary>
        private static AuthenticationResponse StartRecovery(Call c, string principal)
        {
            var user = c.Bank.FindUser(principal);
            if (user == null)
            {
                return Answer("PasswordChange", "We could not find a user with that username.");
            }
            if (user.Locked)
            {
                return Answer("AccountLocked", "Your account is locked. Please call us to unlock it.");
            }
            var session = c.EnsureSession();
            session.Authenticated = false;
            session.User = user;
            var email = user.Emails.FirstOrDefault(e => e.Primary) ?? user.Emails.First();
            session.Pending = new PendingChallenge
            {
                Id = c.Bank.NextId(), Type = "password_recovery", Purpose = "recovery", User = user,
                Code = BankStore.NewCode(8), Issued = DateTime.UtcNow, SentTo = MaskEmail(email.Address),
            };
            user.TemporaryPassword = session.Pending.Code;
            Console.WriteLine($"[bank] temporary password for {user.Username} (sent to {session.Pending.SentTo}): {session.Pending.Code}");
            var response = Answer("PasswordChange", $"A temporary password was sent to {session.Pending.SentTo}.", "Info");
            response.Challenges.Add(new CredentialsChallenge { Id = session.Pending.Id, Type = "password_recovery", Sent = true, Subject = session.Pending.SentTo });
            return response;
        }

        private static AuthenticationResponse VerifyRecovery(Call c, string principal, string code)
        {
            var pending = c.Session?.Pending;
            if (pending == null || pending.Purpose != "recovery" || (principal != null && c.Bank.FindUser(principal) != pending.User))
            {
                return Answer("Invalid", "Request a new temporary password.");
            }
            if (DateTime.UtcNow - pending.Issued > TimeSpan.FromMinutes(30))
            {
                return Answer("PasswordExpired", "Your temporary password has expired. Request a new one.");
            }
            if (code.Trim() != pending.Code)
            {
                if (++pending.Tries >= AnswerAttempts)
                {
                    c.Session.Pending = null;
                }
                return Answer("Invalid", "The temporary password is not correct.");
            }
            pending.Type = "password";
            var response = Answer("PasswordChange");
            response.Challenges.Add(new CredentialsChallenge { Id = pending.Id, Type = "password", ForSetup = true, IsRequired = true, Explanation = PasswordRule });
            return response;
        }

        private static AuthenticationResponse FinishRecovery(Call c, string password)
        {
            var pending = c.Session.Pending;
            if (pending.Type != "password")
            {
                return Answer("Invalid", "Enter your temporary password first.");
            }
            if (!IsStrong(password))
            {
                return Answer("WeakCredentials", PasswordRule);
            }
            pending.User.Password = password;
            pending.User.FailedPasswords = 0;
            Console.WriteLine($"[bank] {pending.User.Username} set a new password");
            return Complete(c, pending.User);
        }

        public const string PasswordRule = "Passwords need at least 8 characters, with a letter and a number.";

        public static bool IsStrong(string password) =>
            !string.IsNullOrEmpty(password) && password.Length >= 8 && password.Any(char.IsLetter) && password.Any(char.IsDigit);

        private static AuthenticationResponse ChangePassword(Call c)
        {
            var request = c.Require<ChangePasswordRequest>("credentials");
            if (request.User == null || request.User.Password != c.User.Password)
            {
                return Answer("InvalidCredentials", "Your current password is not correct.");
            }
            if (!IsStrong(request.NewPassword))
            {
                return Answer("WeakCredentials", PasswordRule);
            }
            c.User.Password = request.NewPassword;
            return Answer("Success", "Your password was changed.", "Info");
        }

        /// <summary>The recovery request as its own endpoint: starts the same temporary-password flow.</summary>
        private static AuthenticationResponse Recovery(Call c)
        {
            var request = c.Require<PasswordRecoveryRequest>("credentials");
            return StartRecovery(c, request.User?.PrincipalName);
        }

        private static Ack Logout(Call c)
        {
            if (c.Session?.User != null)
            {
                Console.WriteLine($"[bank] {c.Session.User.Username} signed out");
            }
            c.EndSession();
            return new Ack();
        }

        public static string MaskEmail(string address)
        {
            var at = address.IndexOf('@');
            return at <= 1 ? address : address[0] + new string('*', at - 1) + address.Substring(at);
        }

        public static string MaskPhone(string number) =>
            number.Length > 4 ? "***-***-" + number.Substring(number.Length - 4) : number;
    }
}
