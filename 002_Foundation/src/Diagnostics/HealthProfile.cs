/*
 * Defines the serializable health profile for one monitored item, plus an anomaly counterpart.
 * Timestamp defaults to the UTC time of construction, and LastDuration can only be set inside the
 * assembly. When read through IHealthProfile, every member of HealthProfileAnomaly throws the
 * exception that Responses.BuildException builds from the anomaly.
 */
namespace Foundation.Diagnostics
{
    using System;
    using Foundation.ServiceModel;
    using Foundation.Serialization;

    [DataObject]
    public class HealthProfile : IHealthProfile
    {
        [DataAttribute("id")]
        public string Id { get; set; }
        [DataAttribute("name")]
        public string Name { get; set; }
        [DataAttribute("timestamp")]
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        [DataAttribute("last_duration")]
        public TimeSpan? LastDuration { get; internal set; }
        [DataProperty("samples")]
        public HealthProfileSampleCollection Samples { get; set; }
    }

    [DataObject]
    public class HealthProfileAnomaly : Anomaly, IHealthProfile
    {
        string IHealthProfile.Id => throw Responses.BuildException(this);

        string IHealthProfile.Name => throw Responses.BuildException(this);

        DateTime IHealthProfile.Timestamp => throw Responses.BuildException(this);

        TimeSpan? IHealthProfile.LastDuration => throw Responses.BuildException(this);

        HealthProfileSampleCollection IHealthProfile.Samples => throw Responses.BuildException(this);
    }
}
