using System;

namespace Foundation.Diagnostics
{
    /// <summary>
    /// Reads the recorded request samples of a monitor as profiles.
    /// </summary>
    public interface IHealthMonitor
    {
        HealthProfile Rollup();
        HealthProfile Previous(ProfileSampleRate rate, DateTime? since);
    }
}
