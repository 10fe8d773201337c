// Stand-in for the SDK's analytics service (see README): keeps its enabled flag and the events
// tracked in memory.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// One TrackEvent call: the event's name and the properties given with it.
    /// </summary>
    public class TrackedEvent
    {
        internal TrackedEvent(string name, IDictionary<string, string> properties)
        {
            Name = name;
            Properties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
        }

        public string Name { get; }

        public IReadOnlyDictionary<string, string> Properties { get; }
    }

    public static class Analytics
    {
        static readonly object Gate = new object();
        static readonly List<TrackedEvent> Tracked = new List<TrackedEvent>();
        static bool _enabled = true;

        /// <summary>
        /// Events tracked while the service was started and enabled, oldest first.
        /// </summary>
        public static IReadOnlyList<TrackedEvent> TrackedEvents
        {
            get { lock (Gate) return Tracked.ToArray(); }
        }

        /// <summary>
        /// False until AppCenter.Start has started this service.
        /// </summary>
        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(IsEnabled);
        }

        /// <summary>
        /// Has no effect before the service is started.
        /// </summary>
        public static Task SetEnabledAsync(bool enabled)
        {
            if (AppCenter.IsStarted(typeof(Analytics)))
                _enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!IsEnabled || string.IsNullOrEmpty(name))
                return;
            lock (Gate)
                Tracked.Add(new TrackedEvent(name, properties));
        }

        static bool IsEnabled => AppCenter.IsStarted(typeof(Analytics)) && _enabled;
    }
}
