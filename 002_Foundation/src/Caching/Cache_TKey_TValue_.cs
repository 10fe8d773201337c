using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Caching
{
    /// <summary>
    /// Fetches entries key by key and expires them in two rotating generations. An entry in the
    /// retired generation is carried into the new active store the next time its key is touched;
    /// untouched entries are cleaned up when their generation is dropped.
    /// </summary>
    public class Cache<TKey, TValue>
    {
        #region Child objects
        private FetchCacheEntryAsync<TKey, TValue> _fetch;

        //Indexes - Treat lock as cache store level operations
        private object _syncRoot = new object();
        /// <summary>
        /// Guarded by _syncRoot only during store rotation and Clear. Appending an index while
        /// other threads use the cache is not covered by that lock.
        /// </summary>
        private List<ICacheIndex<TKey, TValue>> _indexes = new List<ICacheIndex<TKey, TValue>>();

        //Stores
        private ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> _active;
        /// <summary>
        /// The previous generation, kept for up to one further expiration period so that entries
        /// can migrate back without being refetched.
        /// </summary>
        private ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> _expiring;
        private DateTime? _activeInitialized;
        private DateTime? _expiringInitialized;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new cache allowing for setting entries once.
        /// </summary>
        public Cache(ICacheSettings settings = null, IEqualityComparer<TKey> comparer = null)
            : this(fetch: null, settings, comparer)
        {
        }
        /// <summary>
        /// Creates a new cache that can be used to fetch individual items.
        /// </summary>
        public Cache(FetchCacheEntryAsync<TKey, TValue> fetch, ICacheSettings settings = null, IEqualityComparer<TKey> comparer = null)
        {
            this._fetch = fetch;
            this.Comparer = comparer;
            this.Settings = settings ?? CacheSettings.Default;
        }
        /// <summary>
        /// Creates a new Fetch style cache that defines the maximum amount of
        /// time an entry should be used for before attempting to fetch its
        /// value again.
        /// </summary>
        public Cache(FetchCacheEntryAsync<TKey, TValue> fetch, TimeSpan expiration, IEqualityComparer<TKey> comparer = null)
            : this(fetch, new CacheSettings() { Expiration = expiration }, comparer)
        {

        }
        /// <summary>
        /// Creates a new cache that can be used to fetch individual items.
        /// </summary>
        public Cache(FetchStatelessCacheEntryAsync<TKey, TValue> fetch, ICacheSettings settings = null, IEqualityComparer<TKey> comparer = null, bool throwOnDefault = false)
        {
            var wrapper = new CacheEntryFetchWrapper<TKey, TValue>(fetch, throwOnDefault);
            this._fetch = wrapper.FetchCacheEntry;
            this.Comparer = comparer;
            this.Settings = settings ?? CacheSettings.Default;
        }
        /// <summary>
        /// Creates a new Fetch style cache that defines the maximum amount of
        /// time an entry should be used for before attempting to fetch its
        /// value again.
        /// </summary>
        public Cache(
            FetchStatelessCacheEntryAsync<TKey, TValue> fetch,
            TimeSpan expiration,
            IEqualityComparer<TKey> comparer = null,
            bool throwOnDefault = false)
            : this(
                  fetch: fetch,
                  settings: new CacheSettings { Expiration = expiration },
                  comparer: comparer,
                  throwOnDefault: throwOnDefault)
        {

        }
        #endregion

        #region Primary properties
        /// <summary>
        /// The settings to use for computing expiration and commiting new stores.
        /// </summary>
        public ICacheSettings Settings { get; private set; }

        /// <summary>
        /// The comparer used to initialize the store of this cache.
        /// </summary>
        public IEqualityComparer<TKey> Comparer { get; private set; }
        #endregion

        #region Index management
        /// <summary>
        /// Adds an index to use with the given cache. The call to this method
        /// should be early in the cache's lifetime since it forces full clearing
        /// of the internal stores. Assumes no old entries.
        /// </summary>
        public void AppendIndex(ICacheIndex<TKey, TValue> index)
        {
            // Clearing and rebuilding the stores makes ConfigureStores hand the new index its
            // settings and callbacks.
            this._indexes.Add(index);

            //Clear and then replace the stores again to ensure the change was seen
            Clear();
            ReviewStores();
        }
        #endregion

        #region Values
        public bool Contains(TKey key)
        {
            //Commit any changes to the store here
            ReviewStores();

            return this._active.ContainsKey(key);
        }

        public CacheEntry<TKey, TValue> Set(TKey key, TValue value)
        {
            //Catch store expirations here so we do not have to track their time
            //from here
            ReviewStores();

            //Attempt to get the old version from the cache, returns new entry if not found
            var entry = this._active.GetOrAdd(key, GetExpiredOrCreate);
            TValue old = entry.Value;

            //Update without committing to any index. Generally a recommendation
            //for a value should be used here such as patching the previous
            //but this library does not require this to be set.
            entry.Set(value);

            //Update indexes
            UpdateIndexes(entry, old);

            //Reflect the new value
            return entry;
        }
        public void Remove(TKey key)
        {
            TryRemove(key, out CacheEntry<TKey, TValue> removed);
        }
        /// <summary>
        /// Resets the cache to empty state. Cleanup is done on a separate task.
        /// </summary>
        public void Clear()
        {
            // References are swapped under the lock, and the old dictionaries are cleaned up on
            // background tasks, so Clear does not wait on disposing entries.
            ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> active, expired;
            lock (this._syncRoot)
            {
                expired = this._expiring;

                this._expiring = null;
                this._expiringInitialized = null;

                active = this._active;

                this._active = null;
                this._activeInitialized = null;

                foreach (ICacheIndex<TKey, TValue> index in this._indexes)
                {
                    index.Clear();
                }
            }

            if (active != null)
            {
                _ = Task.Run(() =>
                {
                    return Cache.CleanExpiredStore<TKey, TKey, TValue>(active);
                });
            }

            if (expired != null)
            {
                _ = Task.Run(() =>
                {
                    return Cache.CleanExpiredStore<TKey, TKey, TValue>(expired);
                });
            }
        }
        public bool TryRemove(TKey key, out CacheEntry<TKey, TValue> removed)
        {
            //Commit any changes to the store here
            ReviewStores();

            //Remove from storage and get entry
            CacheEntry<TKey, TValue> prior = null;
            // The key is removed from both generations, so a retired copy cannot come back through
            // GetExpiredOrCreate after the active entry is gone.
            bool priorRemoved = this._expiring?.TryRemove(key, out prior) ?? false;

            //Try to remove and get any removed value
            if (this._active.TryRemove(key, out removed))
            {
                return true;
            }
            else
            {
                removed = prior;
                return priorRemoved;
            }
        }
        #endregion

        #region Interface: Fetch
        public async Task<TValue> GetAsync(TKey key, bool preventFetch = false)
        {
            return await GetAsync(
                    key: key,
                    defaultValue: default,
                    preventFetch: preventFetch);
        }
        /// <summary>
        /// A zero or negative Expiration switches caching off entirely: every call goes to the
        /// fetch callback and nothing is stored or indexed.
        /// </summary>
        public async Task<TValue> GetAsync(TKey key, TValue defaultValue, bool preventFetch = false)
        {
            //Reduce some logic if the entire system is bypassinged
            if (this.Settings.Expiration <= TimeSpan.Zero)
            {
                if (this._fetch == null || preventFetch)
                    return defaultValue;

                TryCache<TValue> fetch = await this._fetch(key, default);

                if (fetch == null || !fetch.Success)
                    return defaultValue;
                else
                    return fetch.Result;
            }

            //Fetch the entry (will do null and expiration testing)
            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);

            //Return whether the entry was cached
            if (entry.CachedAt.HasValue)
            {
                // CachedAt having a value means a fetch succeeded or a value was set. An entry
                // whose fetch failed returns defaultValue instead of its Value.
                return entry.Value;
            }
            else
            {
                return defaultValue;
            }
        }
        public async Task<TryCache<TValue>> TryGetAsync(TKey key, bool preventFetch = false)
        {
            //Reduce some logic if the entire system is bypassinged
            if (this.Settings.Expiration <= TimeSpan.Zero)
            {
                if (this._fetch == null || preventFetch)
                    return new TryCache<TValue>(success: false, default);

                TryCache<TValue> fetch = await this._fetch(key, default);

                // Zero expiry tells the caller that nothing was cached when caching is off.
                if (fetch != null)
                    fetch.ExpireAfter = TimeSpan.Zero;

                return fetch;
            }

            //Fetch the entry (will do null and expiration testing)
            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);

            //Return whether the entry was cached
            return new TryCache<TValue>
            {
                Success = entry.CachedAt.HasValue,

                Result = entry.Value,

                ExpireAfter = entry.CalculateRemainingTime(this.Settings)
            };
        }
        public Task<CacheEntry<TKey, TValue>> GetEntryAsync(TKey key)
        {
            return GetEntryAsync(key, preventFetch: false);
        }
        public async Task<CacheEntry<TKey, TValue>> GetEntryAsync(TKey key, bool preventFetch)
        {
            //Reduce some logic if the entire system is bypassinged
            if (this.Settings.Expiration <= TimeSpan.Zero)
            {
                if (this._fetch == null || preventFetch)
                    return new CacheEntry<TKey, TValue>(key);

                TryCache<TValue> fetch = await this._fetch(key, default);

                return new CacheEntry<TKey, TValue>(key, fetch);
            }

            //Commit any changes to the store here
            ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> active;
            do
            {
                ReviewStores();
                active = this._active;
            }
            while (active == null);

            //Attempt to get the old version from the cache, returns new entry if not found
            CacheEntry<TKey, TValue> entry = active.GetOrAdd(key, GetExpiredOrCreate);

            //Revalidate the value, fetch could be false here
            if (!preventFetch)
            {
                // The same entry object is shared by every caller for a key, so its gate and flag
                // combine concurrent fetches for that key.
                await entry.RefreshAsync(this._fetch, UpdateIndexes, this.Settings);
            }

            //Return new store entry
            return entry;
        }
        #endregion

        #region Peek
        /// <summary>
        /// Returns null for a stale or never-fetched entry. The lookup still adds a placeholder
        /// entry to the active store.
        /// </summary>
        public CacheEntry<TKey, TValue> PeekEntry(TKey key)
        {
            //Reduce some logic if the entire system is bypassinged
            if (this.Settings.Expiration <= TimeSpan.Zero)
            {
                return new CacheEntry<TKey, TValue>(key);
            }

            //Commit any changes to the store here for middle indexing
            ReviewStores();

            //Attempt to get the old version from the cache, returns new entry if not found.
            CacheEntry<TKey, TValue> prior = this._active.GetOrAdd(key, GetExpiredOrCreate);

            //Ensure it is an acceptable cache entry according to the settings
            if (prior.IsValid(this.Settings))
            {
                return prior;
            }

            return null;
        }
        public bool TryPeek(TKey key, out TValue value)
        {
            //Reduce some logic if the entire system is bypassinged
            if (this.Settings.Expiration <= TimeSpan.Zero)
            {
                value = default;
                return false;
            }

            //Reduce peek (already checks store validity)
            CacheEntry<TKey, TValue> entry = PeekEntry(key);
            if (entry != null)
            {
                value = entry.Value;
                return true;
            }
            else
            { 
                value = default;
                return false;
            }
        }
        #endregion

        #region Indexing
        private void UpdateIndexes(CacheEntry<TKey, TValue> entry, TValue replaced)
        {
            for (int i = 0; i < this._indexes.Count; i += 1)
            {
                this._indexes[i].Update(entry, replaced);
            }
        }

        /// <summary>
        /// Moves a retired entry into the active store unchanged, keeping its value and CachedAt.
        /// Entry validity is still judged by its own CachedAt.
        /// </summary>
        private CacheEntry<TKey, TValue> GetExpiredOrCreate(TKey key)
        {
            if (this._expiring != null && this._expiring.TryGetValue(key, out CacheEntry<TKey, TValue> entry))
            {
                return entry;
            }
            else
            {
                return new CacheEntry<TKey, TValue>(key);
            }
        }
        #endregion

        #region Store maintenance
        /// <summary>
        /// Stores are replaced when the active one is missing, when it is older than one
        /// Expiration, or when it exceeds MaximumCapacity. Going over capacity therefore rotates
        /// the whole generation instead of evicting single entries.
        /// </summary>
        private bool AreStoresValid()
        {
            //Does the active store exist, and is it have not expired?
            if (this._active != null)
            {
                DateTime now = DateTime.UtcNow;

                //Cleanup numbers
                DateTime initialized = this._activeInitialized ?? DateTime.MinValue;
                // With no active store, the start time is MinValue. Adding a positive span to it
                // cannot overflow.
                DateTime expiration = initialized.Add(this.Settings.Expiration);

                if (now < expiration)
                {
                    //Prevent overly long lists
                    if (this.Settings.MaximumCapacity.HasValue)
                    {
                        return this._active.Count <= this.Settings.MaximumCapacity.Value;
                    }

                    return true;
                }
            }

            return false;
        }
        private void ReviewStores()
        {
            //Expire stores if needed. Keep the active count even for early
            //so the initialization time does not easily flip
            if (!AreStoresValid())
            {
                ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> expired;
                lock (this._syncRoot)
                {
                    // The lock makes only one thread rotate the stores. ConfigureStores checks
                    // again, because another thread may have rotated while this one waited.
                    expired = ConfigureStores();
                }

                //Clean the older expired store on a different task
                if (expired != null)
                {
                    _ = Task.Run(() =>
                    {
                        return Cache.CleanExpiredStore<TKey, TKey, TValue>(expired);
                    });
                }
            }
        }
        private ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> ConfigureStores()
        {
            //Verify if expired (call again since we may have waited for a lock)
            if (AreStoresValid())
                return null;

            //Expired store
            ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>> expired = this._expiring;

            //Retire the active entry?
            DateTime now = DateTime.UtcNow;

            //Compute expirations
            DateTime expiring = (this._activeInitialized ?? DateTime.MinValue).Add(this.Settings.Expiration);
            // Example: with Expiration 10 minutes and the active store created at 12:00, it
            // expires at 12:10 and ages out at 12:20. A rotation at 12:15 keeps it as the expiring
            // store; a rotation at 12:25 drops it.
            DateTime aged = expiring.Add(this.Settings.Expiration);

            //Configure stores
            if (now < aged)
            {
                //Retire the active store as the expiring store version
                this._expiringInitialized = this._activeInitialized;
                this._expiring = this._active;
            }
            else
            {
                //Remove and allow the expired store to be cleaned up
                this._expiringInitialized = null;
                // Any previous expiring store is returned for cleanup in both branches. In this
                // branch the old active store is dropped without being returned.
                this._expiring = null;
            }

            //Create new active store and commit indexes with the comparer
            this._activeInitialized = DateTime.UtcNow;

            if (this.Comparer == null)
            {
                this._active = new ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>>();
            }
            else
            {
                this._active = new ConcurrentDictionary<TKey, CacheEntry<TKey, TValue>>(this.Comparer);
            }

            //Update primary indexes
            for (int i = 0; i < this._indexes.Count; i += 1)
            {
                // Indexes are reconfigured on every rotation and receive callbacks into this
                // cache. These callbacks run while _syncRoot is held.
                this._indexes[i].ConfigureStores(
                    settings: this.Settings,
                    reviewStores: ReviewStores,
                    getEntry: GetEntryAsync,
                    setEntry: Set);
            }

            return expired;
        }
        #endregion
    }
}
