/*
 * Base for discovered components that limits how often change checks reach the discovery sources.
 * Each component records a next-review time; CheckForUpdate returns true only once that time has
 * passed, and then moves it one interval further. CopyTo carries the discovery links and creation
 * time to a clone, but not the review times.
 */
using System;

namespace Foundation.Discovery
{
    public abstract class ServiceComponentBase
    {
        /// <summary>
        /// Set at construction; CopyTo passes it on so a clone keeps the original's creation time.
        /// </summary>
        public DateTime Initialized { get; protected set; } = DateTime.UtcNow;

        private DateTime _lastReviewed;
        private DateTime _nextReviewed;
        /// <summary>
        /// Default of one minute: a component built at time T answers its first check at T+1 min,
        /// and a check passing at T+1.5 min pushes the next review to T+2.5 min.
        /// </summary>
        private TimeSpan _reviewInterval = TimeSpan.FromMinutes(1d);

        protected ServiceComponentBase() { }

        protected ServiceComponentBase(IServiceDiscovery discovery, IServiceDiscovery providedBy)
        {
            Discovery = discovery;
            ProvidedBy = providedBy;
            // Components built through the parameterless constructor never run this, so both
            // review times stay at DateTime.MinValue and their first check passes at once.
            _lastReviewed = DateTime.UtcNow;
            UpdateNextReview();
        }

        public IServiceDiscovery Discovery { get; protected set; }
        public IServiceDiscovery ProvidedBy { get; protected set; }

        public TimeSpan ReviewInterval
        {
            get { return _reviewInterval; }
            set
            {
                // Changing the interval moves the next review relative to the last review, not to
                // the present time.
                _reviewInterval = value;
                UpdateNextReview();
            }
        }

        protected virtual bool CheckForUpdate()
        {
            // A strict comparison: a check made exactly at the next-review time still returns
            // false.
            if (_nextReviewed < DateTime.UtcNow)
            {
                _lastReviewed = DateTime.UtcNow;
                UpdateNextReview();
                return true;
            }
            return false;
        }

        protected virtual void UpdateNextReview()
        {
            // TimeSpan.MaxValue means never review again; adding it to a date would overflow, so
            // DateTime.MaxValue is used instead.
            if (_reviewInterval == TimeSpan.MaxValue)
            {
                _nextReviewed = DateTime.MaxValue;
                return;
            }

            _nextReviewed = _lastReviewed.Add(_reviewInterval);
        }

        /// <summary>
        /// Only Discovery, ProvidedBy and Initialized are copied; the review interval and review
        /// times keep the destination's own values.
        /// </summary>
        public void CopyTo(ServiceComponentBase destination)
        {
            destination.Discovery = Discovery;
            destination.ProvidedBy = ProvidedBy;
            destination.Initialized = Initialized;
        }
    }
}
