// Stand-in host: the phone's biometric prompt bound to the signing key (IWNBBiometricAuthenication).
// The user answers at the host: `finger ok`, `finger fail` or `finger cancel`.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using RalreLia.BioMetrics;

namespace Phone.Services
{
    public sealed class BiometricPrompt : IWNBBiometricAuthenication
    {
        readonly Host host;

        public BiometricPrompt(Host host)
        {
            this.host = host;
        }

        public Task<FingerprintAuthenticationResult> SYMEREXAuthenticateAsync(SYMEREXBiometrics symerexBiometrics, AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default)
        {
            return Fingerprint.Prompt(host, authRequestConfig, cancellationToken);
        }
    }
}
