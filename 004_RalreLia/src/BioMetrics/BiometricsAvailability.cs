/*
 * Lists biometric states, from none or registered to outcomes such as lockout and timeout.
 */
namespace RalreLia.BioMetrics
{
    public enum BiometricsAvailability
    {
        None,
        Available,
        Registered,
        Declined,
        LockedOut,
        AuthFailed,
        UserCancelled,
        NoPermission,
        Timeout
    }
}
