/*
 * Counts requests and outcomes into two 60-slot rings: one slot per second of the current minute
 * and one per minute of the current hour, indexed by the UTC clock. Every write or read first
 * advances both rings from the last recorded time to now, under the instance lock. Advancing
 * resets the slots that time has passed over, so counts from an earlier lap never mix with new
 * ones. Previous returns recent finished slots one by one. Rollup sums them into 30 and 60 second
 * and 5, 15, 30 and 60 minute totals. _lastSample and _lastDuration are the only other shared
 * state.
 */
using System;

namespace Foundation.Diagnostics
{
    /// <summary>
    /// Tracking facility for service health metrics.
    /// </summary>
    public class HealthMonitor : IHealthMonitor
    {
        /// <summary>
        /// Time of the latest advance of the rings. Starting at DateTime.MinValue makes the first
        /// call see a gap of more than an hour, so that call builds every slot.
        /// </summary>
        private DateTime _lastSample = DateTime.MinValue;
        /// <summary>
        /// Duration of the most recent outcome that carried one. Outcomes without a duration leave
        /// it unchanged, and both Previous and Rollup report it.
        /// </summary>
        private TimeSpan _lastDuration = TimeSpan.Zero;
        /// <summary>
        /// Slot i holds the counts for second i of the minute; the same slot is reused each minute
        /// once PushSamples resets it.
        /// </summary>
        private readonly HealthProfileSample[] _secondSamples = new HealthProfileSample[60];
        /// <summary>
        /// Slot i holds the counts for minute i of the hour, reused each hour after a reset.
        /// </summary>
        private readonly HealthProfileSample[] _minuteSamples = new HealthProfileSample[60];

        public string Id { get; set; }

        /// <summary>
        /// Advancing both rings before writing ensures the current slots exist and hold only this
        /// lap's counts.
        /// </summary>
        public void LogRequest()
        {
            lock (this)
            {
                var now = DateTime.UtcNow;
                PushSamples(this._secondSamples, 1, this._lastSample, now, TimeSpan.FromMinutes(1));
                PushSamples(this._minuteSamples, 60, this._lastSample, now, TimeSpan.FromHours(1));
                // Like PushSamples(), logging takes the instance lock, so concurrent calls do not
                // race on the slots.
                var ss = this._secondSamples[now.Second];
                var ms = this._minuteSamples[now.Minute];
                ss.LogRequest();
                ms.LogRequest();
                this._lastSample = now;
            }
        }

        /// <summary>
        /// Records one finished request in the current second and minute slots, after advancing the
        /// rings the same way LogRequest does.
        /// </summary>
        public void LogOutcome(bool success, TimeSpan? duration)
        {
            lock (this)
            {
                var now = DateTime.UtcNow;
                PushSamples(this._secondSamples, 1, this._lastSample, now, TimeSpan.FromMinutes(1));
                PushSamples(this._minuteSamples, 60, this._lastSample, now, TimeSpan.FromHours(1));
                var ss = this._secondSamples[now.Second];
                var ms = this._minuteSamples[now.Minute];
                ss.LogOutcome(success, duration);
                ms.LogOutcome(success, duration);
                this._lastSample = now;
                if (duration.HasValue)
                {
                    this._lastDuration = duration.Value;
                }
            }
        }

        /// <summary>
        /// Advances both rings to the current time without logging anything. Previous and Rollup
        /// call it so that slots the clock has passed since the last activity are reset before they
        /// are read.
        /// </summary>
        private void PushSamples()
        {
            lock (this)
            {
                var now = DateTime.UtcNow;
                PushSamples(this._secondSamples, 1, this._lastSample, now, TimeSpan.FromMinutes(1));
                PushSamples(this._minuteSamples, 60, this._lastSample, now, TimeSpan.FromHours(1));
                this._lastSample = now;
            }
        }

        /// <summary>
        /// Resets or creates the slots between the last and the current position of one ring.
        /// modifier 1 selects the seconds ring and 60 the minutes ring. It picks which clock field
        /// gives the index and scales each new slot's Mark, so minute slot 7 gets a Mark of 420
        /// seconds.
        /// </summary>
        private static void PushSamples(HealthProfileSample[] samples, int modifier, DateTime last, DateTime current, TimeSpan maxDuration)
        {
            // A gap of a full lap or more (one minute for seconds, one hour for minutes) means
            // every slot is out of date, so all are reset. This is also the branch that fills the
            // arrays on first use.
            if ((current - last) >= maxDuration)
            {
                for (var i = 0; i < samples.Length; i++)
                {
                    var sx = samples[i];
                    if (sx != null)
                    {
                        sx.Reset();
                        continue;
                    }
                    samples[i] = new HealthProfileSample()
                    {
                        Mark = TimeSpan.FromSeconds(i * modifier)
                    };
                }
                return;
            }
            // Otherwise only the slots after the last index, up to and including the current one,
            // are cleared. The last slot keeps its counts because it was written in this lap, and
            // equal indexes clear nothing.
            var li = modifier == 1 ? last.Second : last.Minute;
            var ci = modifier == 1 ? current.Second : current.Minute;
            if (li < ci)
            {
                for (var i = li + 1; i <= ci; i++)
                {
                    var sx = samples[i];
                    if (sx != null)
                    {
                        sx.Reset();
                        continue;
                    }
                    samples[i] = new HealthProfileSample()
                    {
                        Mark = TimeSpan.FromSeconds(i * modifier)
                    };
                }
            }
            else if (ci < li)
            {
                // The clock wrapped past zero. For last 57 and current 2, slots 58 and 59 are
                // cleared here, and slots 0, 1 and 2 by the next loop.
                for (var i = li + 1; i < samples.Length; i++)
                {
                    var sx = samples[i];
                    if (sx != null)
                    {
                        sx.Reset();
                        continue;
                    }
                    samples[i] = new HealthProfileSample()
                    {
                        Mark = TimeSpan.FromSeconds(i * modifier)
                    };
                }
                for (var i = 0; i <= ci; i++)
                {
                    var sx = samples[i];
                    if (sx != null)
                    {
                        sx.Reset();
                        continue;
                    }
                    samples[i] = new HealthProfileSample()
                    {
                        Mark = TimeSpan.FromSeconds(i * modifier)
                    };
                }
            }
        }

        /// <summary>
        /// Converts a start time into a slot count and returns that many recent slots. since is
        /// moved to UTC (ToUniversalTime treats an Unspecified kind as local time) and cut to the
        /// whole second or minute. One unit earlier is then used as the base. An unsupported rate
        /// yields null.
        /// </summary>
        public HealthProfile Previous(ProfileSampleRate rate, DateTime? since)
        {
            HealthProfileSample[] all;
            int pivot;
            int? previous;
            if (rate == ProfileSampleRate.Seconds)
            {
                all = this._secondSamples;
                pivot = DateTime.UtcNow.Second;
                if (since.HasValue)
                {
                    var s = since.Value.ToUniversalTime();
                    s = new DateTime(s.Year, s.Month, s.Day, s.Hour, s.Minute, s.Second, DateTimeKind.Utc);
                    // Example: now 12:00:10.4 and since 12:00:05.7 give base 12:00:04, a delta of
                    // 6.4 seconds and previous 6. PreviousSamples turns that into the five
                    // finished seconds 9 down to 5. A since older than the ring, or in the future,
                    // gives a count outside 0 to 60, which PreviousSamples widens to the whole
                    // ring.
                    var delta = DateTime.UtcNow - s.Subtract(TimeSpan.FromSeconds(1));
                    previous = (int)Math.Floor(delta.TotalSeconds);
                }
                else
                {
                    previous = null;
                }
            }
            else if (rate == ProfileSampleRate.Minutes)
            {
                all = this._minuteSamples;
                pivot = DateTime.UtcNow.Minute;
                if (since.HasValue)
                {
                    var s = since.Value.ToUniversalTime();
                    s = new DateTime(s.Year, s.Month, s.Day, s.Hour, s.Minute, 0, DateTimeKind.Utc);
                    // The same count in minutes: since 09:41:30 at 09:45:10 gives base 09:40, a
                    // delta of about 5.17 minutes and previous 5.
                    var delta = DateTime.UtcNow - s.Subtract(TimeSpan.FromMinutes(1));
                    previous = (int)Math.Floor(delta.TotalMinutes);
                }
                else
                {
                    previous = null;
                }
            }
            else
            {
                return null;
            }
            return this.PreviousSamples(all, pivot, previous);
        }

        /// <summary>
        /// Returns a given number of recent slots without converting a time. Null or an
        /// out-of-range count returns the whole ring.
        /// </summary>
        public HealthProfile Previous(ProfileSampleRate rate, int? previous)
        {
            if (rate == ProfileSampleRate.Seconds)
            {
                return PreviousSamples(this._secondSamples, DateTime.UtcNow.Second, previous);
            }
            if (rate == ProfileSampleRate.Minutes)
            {
                return PreviousSamples(this._minuteSamples, DateTime.UtcNow.Minute, previous);
            }
            return null;
        }

        /// <summary>
        /// pivot is the current slot index and is skipped, so the result holds pending minus one
        /// finished slots, newest first. A missing count, or one below 0 or above the ring length,
        /// becomes the ring length, giving 59 slots. For pivot 5 and previous 10 the pointers are
        /// 4, 3, 2, 1, 0, 59, 58, 57 and 56; negative pointers wrap by adding the length.
        /// </summary>
        private HealthProfile PreviousSamples(HealthProfileSample[] samples, int pivot, int? previous)
        {
            this.PushSamples();
            var backup = new HealthProfileSample[samples.Length];
            Array.Copy(samples, backup, samples.Length);
            int pending;
            if (previous.HasValue == false || previous.Value > backup.Length || previous.Value < 0)
            {
                pending = samples.Length;
            }
            else
            {
                pending = previous.Value;
            }
            var coll = new HealthProfileSampleCollection(pending);
            for (var i = 1; i < pending; i++)
            {
                var pointer = pivot - i;
                if (pointer < 0)
                {
                    pointer += backup.Length;
                }
                var sample = samples[pointer];
                coll?.Add(sample);
            }
            var result = new HealthProfile()
            {
                LastDuration = this._lastDuration,
                Samples = coll
            };
            return result;
        }

        /// <summary>
        /// Sums six windows ending at the current slot, which is included here, unlike in Previous.
        /// The windows are the last 30 and 60 seconds from the seconds ring and the last 5, 15, 30
        /// and 60 minutes from the minutes ring, added in that order.
        /// </summary>
        public HealthProfile Rollup()
        {
            this.PushSamples();
            var ss = new HealthProfileSample[60];
            var ms = new HealthProfileSample[60];
            Array.Copy(this._secondSamples, ss, 60);
            Array.Copy(this._minuteSamples, ms, 60);
            var result = new HealthProfileSampleCollection();
            var s30 = RollupSamples(ss, 30, 1);
            result.Add(s30);
            var s60 = RollupSamples(ss, 60, 1);
            result.Add(s60);
            var m5 = RollupSamples(ms, 5, 60);
            result.Add(m5);
            var m15 = RollupSamples(ms, 15, 60);
            result.Add(m15);
            var m30 = RollupSamples(ms, 30, 60);
            result.Add(m30);
            var m60 = RollupSamples(ms, 60, 60);
            result.Add(m60);
            var health = new HealthProfile()
            {
                LastDuration = this._lastDuration,
                Samples = result
            };
            return health;
        }

        /// <summary>
        /// Adds up the previous most recent slots, counting back from the current second (modifier
        /// 1) or minute (any other modifier) and wrapping below zero. The result's Mark is the
        /// window length, so 5 and 60 give 300 seconds. At minute 2 a 5-minute window reads slots
        /// 2, 1, 0, 59 and 58. Null slots are skipped. Counts and total duration add up, and the
        /// longest duration is the maximum. A zero shortest duration counts as no value, so it
        /// never becomes the minimum.
        /// </summary>
        public static HealthProfileSample RollupSamples(HealthProfileSample[] samples, int previous, int modifier)
        {
            var result = new HealthProfileSample()
            {
                Mark = TimeSpan.FromSeconds(previous * modifier)
            };
            var pivot = modifier == 1 ? DateTime.UtcNow.Second : DateTime.UtcNow.Minute;
            for (var i = 0; i < previous; i++)
            {
                var pointer = pivot - i;
                if (pointer < 0)
                {
                    pointer = samples.Length + pointer;
                }
                var sample = samples[pointer];
                if (sample != null)
                {
                    result.Requests += sample.Requests;
                    result.Successful += sample.Successful;
                    result.Failed += sample.Failed;
                    result.TotalDuration += sample.TotalDuration;
                    if (sample.LongestDuration > result.LongestDuration)
                    {
                        result.LongestDuration = sample.LongestDuration;
                    }
                    if (sample.ShortestDuration > TimeSpan.Zero)
                    {
                        if (sample.ShortestDuration < result.ShortestDuration
                            || result.ShortestDuration == TimeSpan.Zero)
                        {
                            result.ShortestDuration = sample.ShortestDuration;
                        }
                    }
                }
            }
            return result;
        }
    }
}
