/*
 * Runs an asynchronous fingerprint authentication with SYMEREXBiometrics data and a request
 * configuration; the cancellation token is optional and defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace RalreLia.BioMetrics
{
    public interface IWNBBiometricAuthenication
    {
        Task<FingerprintAuthenticationResult> SYMEREXAuthenticateAsync(SYMEREXBiometrics symerexBiometrics, AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default);
    }
}
