/*
 * Read-only system profile serialized as "system_profile", combining one general health profile
 * with a collection of per-operation profiles.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Diagnostics {
    [DataObject("system_profile")]
    public interface ISystemProfile
    {
        string Id { get; }
        string Name { get; }
        DateTime Timestamp { get; }
        IHealthProfile General { get; }
        IHealthProfileCollection Operations { get; }
    }
}
