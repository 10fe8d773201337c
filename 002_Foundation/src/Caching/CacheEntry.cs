using System;
using System.Threading.Tasks;

namespace Foundation.Caching
{
    /// <summary>
    /// One cached value per key. It tracks when the value was cached, when a fetch was last tried,
    /// and an optional expiry that overrides the settings. A null CachedAt means no value has been
    /// cached yet.
    /// </summary>
    public class CacheEntry<TKey, TValue> : IDisposable
    {
        #region Child objects
        private int _cacheFetchEntered;

        //Blocked configuration
        System.Threading.AutoResetEvent _gate = new System.Threading.AutoResetEvent(initialState: true);
        /// <summary>
        /// Counts callers parked on the gate so the first fetch does not dispose the gate while one
        /// of them still needs it.
        /// </summary>
        private int _waiting;

        //Disposed
        private bool _disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// A new entry starts without a value: CachedAt is null, so the first refresh fetches.
        /// </summary>
        public CacheEntry()
        {
            LastAttempted = DateTime.UtcNow;
        }
        /// <summary>
        /// Initializes a new cache entry with no value. The entry is created as
        /// being retired.
        /// </summary>
        public CacheEntry(TKey key)
            : this()
        {
            Key = key;
        }
        /// <summary>
        /// A cache entry that is active with value without available fetch data.
        /// </summary>
        public CacheEntry(TKey key, TValue value)
            : this(key)
        {
            Value = value;
            CachedAt = DateTime.UtcNow;
        }
        /// <summary>
        /// A cache entry that is derived from the results of fetching it.
        /// </summary>
        public CacheEntry(TKey key, TryCache<TValue> value)
            : this(key)
        {
            // A failed or null fetch result leaves the entry without a value, so the next refresh
            // fetches again.
            if (value?.Success ?? false)
            {
                CachedAt = DateTime.UtcNow;
                Value = value.Result;
                ExpireAfter = value.ExpireAfter;
            }
        }
        #endregion

        #region Primary properties
        public TKey Key { get; internal set; }
        public TValue Value { get; internal set; }
        public DateTime LastAttempted { get; private set; }
        public DateTime? CachedAt { get; private set; }
        public TimeSpan? ExpireAfter { get; private set; }

        public void Invalidate()
        {
            // Setting CachedAt to MinValue rather than null makes the entry stale, so the next
            // refresh takes the non-blocking path, and To still reports success with the old
            // value.
            this.CachedAt = DateTime.MinValue;
        }
        public bool To(out TValue result)
        {
            result = this.Value;
            return this.CachedAt.HasValue;
        }
        #endregion

        #region Expiration
        /// <summary>
        /// Computes the amount of time until this cache entry expires. The
        /// effective expiration is calculated here based on the settings but
        /// can be overriden by the ExpireAfter property of this class.
        /// </summary>
        public TimeSpan CalculateRemainingTime(ICacheSettings settings)
        {
            if (!this.CachedAt.HasValue)
                return TimeSpan.Zero;

            // ExpireAfter from the fetch overrides the settings. Example: cached at 12:00 with a
            // 5-minute ExpireAfter, it has 2 minutes left at 12:03 and zero from 12:05 on.
            var ea = this.CachedAt.Value.Add(this.ExpireAfter ?? settings.Expiration) - DateTime.UtcNow;
            if (ea > TimeSpan.Zero)
                return ea;
            else
                return TimeSpan.Zero;
        }

        /// <summary>
        /// Converts the cache entry into an active state with a value (No fetch properties).
        /// </summary>
        internal void Set(TValue value)
        {
            this.CachedAt = DateTime.UtcNow;
            this.Value = value;
            this.LastAttempted = DateTime.UtcNow;
        }
        /// <summary>
        /// Gets whether the cache entry has not passed the given expiration.
        /// </summary>
        internal bool IsValid(ICacheSettings settings)
        {
            if (this.CachedAt.HasValue)
            {
                return Cache.IsValid(CachedAt.Value, this.ExpireAfter ?? settings.Expiration);
            }
            else
                return false;
        }
        #endregion

        #region Fetching
        /// <summary>
        /// Attempts to fetch the given value for the cache entry. Does not
        /// fetch if expiration has not been passed or the value has been
        /// retured as being created. Does not validate if another fetch should
        /// happen if a value is unable to be fetched, this is assumed to be
        /// handled by the fetch method.
        /// </summary>
        /// <param name="fetch">The fetch method to attempt.</param>
        /// <param name="updated">The index update </param>
        internal async Task RefreshAsync(FetchCacheEntryAsync<TKey,TValue> fetch, CacheEntryUpdated<TKey, TValue> updated, ICacheSettings settings)
        {
            // With no value yet, every caller waits for the first fetch. A stale value instead
            // lets one caller refresh while the others keep using the old value.
            if (!this.CachedAt.HasValue)
            {
                //Block while fetching to ensure this value is included
                await GetBlockingAsync(fetch, updated, settings);
            }
            else if(!Cache.IsValid(this.CachedAt.Value, this.ExpireAfter ?? settings.Expiration))
            {
                //Prevent duplicate fetch operations, presumption is the penalty
                //of just one fetch occurring here is okay
                if (System.Threading.Interlocked.CompareExchange(ref this._cacheFetchEntered, 1, 0) != 0)
                    return;

                try
                {
                    await PopulateCache(fetch, updated, settings);
                }
                finally
                {
                    //Mark as completed
                    System.Threading.Interlocked.Exchange(ref this._cacheFetchEntered, 0);
                }
            }
        }
        private async Task GetBlockingAsync(FetchCacheEntryAsync<TKey, TValue> fetch, CacheEntryUpdated<TKey, TValue> updated, ICacheSettings settings)
        {
            // A zero timeout tests the gate without waiting. The first caller takes it and
            // fetches; later callers wait below.
            System.Threading.Interlocked.Increment(ref this._waiting);
            bool entered;
            try
            {
                // After a successful fetch the gate may already be gone, but CachedAt is then set.
                if (this.CachedAt.HasValue)
                    return;

                entered = this._gate.WaitOne(millisecondsTimeout: 0);
                if (!entered)
                    this._gate.WaitOne();
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref this._waiting);
            }

            if (!entered)
            {
                // A woken waiter passes the gate on and returns when the earlier fetch stored a
                // value. Otherwise it retries the fetch itself.
                if (this.CachedAt.HasValue)
                {
                    LeaveBlocking(success: true);
                    return;
                }
            }

            bool success = false;
            try
            {
                // Success here means the fetch reported success, even when ExcludeIfDefault
                // skipped storing the result. The gate is kept in that case, since CachedAt is
                // still null and a later caller reaching GetBlockingAsync still needs it.
                success = await PopulateCache(fetch, updated, settings);
            }
            finally
            {
                LeaveBlocking(success && this.CachedAt.HasValue);
            }
        }
        private void LeaveBlocking(bool success)
        {
            this._gate.Set();

            if (success && this._waiting <= 0)
            {
                try
                {
                    this._gate?.Dispose();
                }
                finally
                {
                    this._gate = null;
                }
            }
        }
        private async Task<bool> PopulateCache(FetchCacheEntryAsync<TKey, TValue> fetch, CacheEntryUpdated<TKey, TValue> updated, ICacheSettings settings)
        {
            // The fetch receives the current Value, which is default on a first fetch, so the
            // callback can build on the stale value.
            this.LastAttempted = DateTime.UtcNow;

            TryCache<TValue> primary = await fetch(this.Key, this.Value);
            if (primary == null)
                primary = new TryCache<TValue>(success: false, default);

            //Ignore no results
            if (primary.Success)
            {
                //Allow opting out caching default value. This will allow the
                //field to be fetched again since we do not cache it.
                if (settings.ExcludeIfDefault && Object.Equals(primary.Result, default(TValue)))
                    return primary.Success;

                //Attempt a non-refresh since the settings may have changed since
                //we last checked
                TValue old = this.Value;

                this.CachedAt = DateTime.UtcNow;
                this.Value = primary.Result;
                this.ExpireAfter = primary.ExpireAfter;

                // Indexes are notified only after the entry holds its new value and timestamps.
                updated.Invoke(this, old);
            }

            return primary.Success;
        }
        #endregion

        #region Disposable
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
                if (disposing && this._gate != null)
                {
                    this._gate.Dispose();
                    this._gate = null;
                }
            }
        }
        #endregion
    }
}
