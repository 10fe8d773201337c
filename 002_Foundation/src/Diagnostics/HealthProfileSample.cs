/*
 * Accumulates request statistics for one sample: request, success and failure counts, plus total,
 * longest and shortest outcome durations. LogRequest and LogOutcome record events, AverageDuration
 * and FailureRate are computed on each read, and Reset zeroes everything. The three counters are
 * incremented with Interlocked, while the duration fields are updated with plain reads and writes.
 * HealthProfileSampleCollection is a List of samples with the standard constructors.
 */
namespace Foundation.Diagnostics
{
    using System;
    using System.Threading;
    using Foundation.ServiceModel;
    using Foundation.Serialization;

    [DataObject("sample")]
    public class HealthProfileSample : IHealthProfileSample
    {
        /// <summary>
        /// Backing fields let Interlocked increment the counters by reference; the property setters
        /// write them directly.
        /// </summary>
        private int _requests;
        private int _success;
        private int _failed;

        [DataAttribute("mark")]
        public TimeSpan Mark { get; internal set; }       

        [DataAttribute("requests")]
        public int Requests
        {
            get { return _requests; }
            set { _requests = value; }
        }

        [DataAttribute("success")]
        public int Successful
        {
            get { return _success; }
            set { _success = value; }
        }

        [DataAttribute("fault")]
        public int Failed
        {
            get { return _failed; }
            set { _failed = value; }
        }

        [DataAttribute("total_duration")]
        public TimeSpan TotalDuration { get; internal set; }

        [DataAttribute("long_duration")]
        public TimeSpan LongestDuration { get; internal set; }

        [DataAttribute("short_duration")]
        public TimeSpan ShortestDuration { get; internal set; }

        [DataAttribute("avg_duration")]
        public TimeSpan AverageDuration
        {
            get
            {
                // The average is taken over outcomes, not requests: a 300 ms total across 2
                // successes and 1 failure gives 100 ms.
                var count = (double)(Successful + Failed);

                if (count <= 0d)
                    return TimeSpan.Zero;

                if (count == 1)
                    return TotalDuration;

                return TimeSpan.FromMilliseconds(TotalDuration.TotalMilliseconds / count);
            }
            // The empty setter discards any assigned value, so the figure is always recomputed
            // from the counters.
            private set { }
        }

        [DataAttribute("failure_rate", Format = "0.00")]
        public decimal FailureRate
        {
            get
            {
                var count = (decimal)(Successful + Failed);

                if (count <= 0)
                    return 0.0M;

                // 1 failure and 3 successes give 0.25, which the attribute formats with two
                // decimals.
                return (decimal)Failed / count;
            }
            private set { }
        }

        public void Reset()
        {
            Requests = 0;
            Successful = 0;
            Failed = 0;

            TotalDuration = TimeSpan.Zero;
            LongestDuration = TimeSpan.Zero;
            ShortestDuration = TimeSpan.Zero;
        }

        public void LogRequest()
        {
            Interlocked.Increment(ref _requests);
        }

        public void LogOutcome(bool success, TimeSpan? duration)
        {
            if (success)
                Interlocked.Increment(ref _success);
            else
                Interlocked.Increment(ref _failed);

            // An outcome without a duration still counts, and so still enters the AverageDuration
            // divisor, but it leaves the duration fields unchanged.
            if (!duration.HasValue)
                return;

            TotalDuration = TotalDuration.Add(duration.Value);

            if (duration.Value > LongestDuration)
                LongestDuration = duration.Value;

            // Zero marks ShortestDuration as unset, so the first timed outcome always sets it. A
            // real zero duration is therefore replaced by the next timed outcome.
            if (duration.Value < ShortestDuration || ShortestDuration == TimeSpan.Zero)
                ShortestDuration = duration.Value;
        }
    }

    [DataObject]
    public class HealthProfileSampleCollection : System.Collections.Generic.List<IHealthProfileSample>, IHealthProfileSampleCollection
    {
        public HealthProfileSampleCollection() { }

        public HealthProfileSampleCollection(int capacity) : base(capacity) { }

        public HealthProfileSampleCollection(System.Collections.Generic.IEnumerable<IHealthProfileSample> collection) : base(collection) { }
    }
}
