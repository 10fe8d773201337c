// Stand-in host: the phone's fingerprint reader as the fingerprint plugin sees it
// (CrossFingerprint.Current). A prompt waits for the user at the host: `finger ok`, `finger fail`
// or `finger cancel`.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Phone.Services
{
    public sealed class Fingerprint : IFingerprint
    {
        readonly Host host;

        public Fingerprint(Host host)
        {
            this.host = host;
        }

        /// <summary>
        /// The stand-in phone has a reader with a finger enrolled.
        /// </summary>
        public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
        {
            return Task.FromResult(FingerprintAvailability.Available);
        }

        public Task<AuthenticationType> GetAuthenticationTypeAsync()
        {
            return Task.FromResult(AuthenticationType.Fingerprint);
        }

        public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancelToken = default)
        {
            return Prompt(host, authRequestConfig, cancelToken);
        }

        /// <summary>
        /// Shows the prompt and turns the user's answer into the plugin's result: a known finger
        /// succeeds, an unknown one fails as "not recognized", cancel fails as "Cancel" (as Android
        /// reports it); the app cancelling the token cancels the prompt.
        /// </summary>
        internal static Task<FingerprintAuthenticationResult> Prompt(Host host, AuthenticationRequestConfiguration configuration, CancellationToken cancelToken)
        {
            var result = new TaskCompletionSource<FingerprintAuthenticationResult>();
            object prompt = host.AskForFingerprint(configuration.Title, configuration.Reason, answer =>
            {
                switch (answer)
                {
                    case "ok":
                        result.TrySetResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Succeeded });
                        break;
                    case "fail":
                        result.TrySetResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Failed, ErrorMessage = "Fingerprint not recognized." });
                        break;
                    default:
                        result.TrySetResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Failed, ErrorMessage = "Cancel" });
                        break;
                }
            });
            cancelToken.Register(() =>
            {
                host.Withdraw(prompt);
                result.TrySetResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled });
            });
            return result.Task;
        }
    }
}
