// Stand-in for the fingerprint plugin's entry point (see README): the host sets Current to its own
// prompt; until then the device has no biometrics.
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        static IFingerprint _current = new NoFingerprint();

        /// <summary>
        /// Setting null puts back the implementation that reports no biometrics.
        /// </summary>
        public static IFingerprint Current
        {
            get => _current;
            set => _current = value ?? new NoFingerprint();
        }

        sealed class NoFingerprint : IFingerprint
        {
            public Task<FingerprintAvailability> GetAvailabilityAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(FingerprintAvailability.NoImplementation);
            }

            public Task<AuthenticationType> GetAuthenticationTypeAsync()
            {
                return Task.FromResult(AuthenticationType.None);
            }

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancelToken = default)
            {
                return Task.FromResult(new FingerprintAuthenticationResult
                {
                    Status = FingerprintAuthenticationResultStatus.NotAvailable,
                    ErrorMessage = "No biometrics on this device."
                });
            }
        }
    }
}
