/*
 * Manages biometric profiles per principal: registration checks, deletion, asynchronous enrollment
 * and retrieval, plus device availability and whether to use the SYMEREX method.
 */
using System.Threading.Tasks;

namespace RalreLia.BioMetrics
{
    public interface IBiometricAuthentication
    {
        bool IsRegistered(string principal);

        bool DeleteProfile(string principal);

        void DeleteAllProfiles();

        Task<BiometricsProfile> Enroll(string principal);

        Task<BiometricsProfile> Get(string principal);

        BiometricsAvailability IsAvailable();

        bool UseSYMEREXMethod();
    }
}
