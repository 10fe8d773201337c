/*
 * Choice between second and minute granularity for profile sampling.
 */
namespace Foundation.Diagnostics {
    public enum ProfileSampleRate {
        Seconds,
        Minutes
    }
}
