/*
 * Read-only health profile serialized as "health_profile": identity, timestamp, an optional last
 * duration and its samples.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Diagnostics {
    [DataObject("health_profile")]
    public interface IHealthProfile
    {
        string Id { get; }
        string Name { get; }
        DateTime Timestamp { get; }
        TimeSpan? LastDuration { get; }
        HealthProfileSampleCollection Samples { get; }
    }
}
