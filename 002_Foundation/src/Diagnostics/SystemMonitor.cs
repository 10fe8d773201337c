/*
 * Tracks outcomes for a whole system. Every outcome goes to a General HealthMonitor, and an
 * outcome with a category also goes to a per-category monitor that is created on first use.
 * _profileIndex maps each category, ignoring case, to that monitor's position in Profiles.
 * SystemProfile is a serializable snapshot holding a general profile and per-operation profiles.
 * SystemProfileAnomaly throws the exception from Responses.BuildException on every interface
 * member.
 */
namespace Foundation.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using Foundation.ServiceModel;
    using Foundation.Serialization;

    public class SystemMonitor
    {
        /// <summary>
        /// Stored positions stay valid only while Profiles is appended to and never has entries
        /// removed or reordered.
        /// </summary>
        private Dictionary<string, int> _profileIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);


        public SystemMonitor()
        {
            General = new HealthMonitor();
            Profiles = new HealthMonitorCollection();
        }

        public HealthMonitor General { get; private set; }

        public HealthMonitorCollection Profiles { get; private set; }

        public void LogOutcome(string category, bool success, TimeSpan? duration)
        {
            HealthMonitor profile = null;
            int index;

            if (!string.IsNullOrEmpty(category))
            {
                // The lookup runs under the lock; the re-check under the lock
                // keeps two threads from adding the same category twice.
                lock(this)
                {
                if (!_profileIndex.TryGetValue(category, out index))
                {
                    // Monitor locks are re-entrant, so taking the lock on this again on the same
                    // thread does not block.
                    lock(this)
                    {
                        if (!_profileIndex.TryGetValue(category, out index))
                        {
                            Profiles.Add(new HealthMonitor()
                            {
                                Id = category
                            });
                            // The new monitor is the last entry, so the first category gets index
                            // 0 and the second gets 1.
                            index = Profiles.Count - 1;
                            _profileIndex.Add(category, index);
                        }
                    }
                }

                profile = Profiles[index];
                }
            }

            // Both monitors are updated under one lock so the general and category figures move
            // together. A null or empty category updates only General.
            lock(this)
            {
                if (General != null)
                    General.LogOutcome(success, duration);

                if (profile != null) 
                    profile.LogOutcome(success, duration);
            }
        }
    }

    [DataObject]
    public class SystemProfile : ISystemProfile
    {
        [DataProperty("id")]
        public string Id { get; set; }
        [DataProperty("name")]
        public string Name { get; set; }
        [DataProperty("timestamp")]
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        [DataProperty("general")]
        public IHealthProfile General { get; set; }
        [DataProperty("operations")]
        public IHealthProfileCollection Operations { get; set; }
    }

    [DataObject]
    public class SystemProfileAnomaly : Anomaly, ISystemProfile
    {
        string ISystemProfile.Id => throw Responses.BuildException(this);

        string ISystemProfile.Name => throw Responses.BuildException(this);

        DateTime ISystemProfile.Timestamp => throw Responses.BuildException(this);

        IHealthProfile ISystemProfile.General => throw Responses.BuildException(this);

        IHealthProfileCollection ISystemProfile.Operations => throw Responses.BuildException(this);
    }
}
