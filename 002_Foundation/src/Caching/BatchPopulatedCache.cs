using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Foundation.Caching
{
    /// <summary>
    /// Holds a whole data set loaded in one batch and replaces it as a unit when it goes stale. The
    /// first load blocks every caller; later refreshes let one caller reload while the others keep
    /// reading the previous dictionary.
    /// </summary>
    public class BatchPopulatedCache<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, IDisposable
    {
        #region Child objects
        private LoadCachedBatchAsync<TKey, TValue> _fetch;

        //CurrentStore
        private DateTime _lastCache = DateTime.MinValue;
        /// <summary>
        /// Swapped whole by Push and never changed in place afterwards, so readers holding an older
        /// reference keep a complete, consistent set.
        /// </summary>
        private Dictionary<TKey, TValue> _cache;

        //ExpireStores
        System.Threading.AutoResetEvent _gate = new System.Threading.AutoResetEvent(initialState: true);

        //CacheFetch
        //CacheFetchLock
        private int _cacheFetchEntered;

        /// <summary>
        /// Counts callers parked on the gate so that LeaveBlocking does not dispose the gate while
        /// one of them still needs it.
        /// </summary>
        private int _waiting;

        private bool _disposed;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new cache that can be used to populate all values
        /// from a data source.
        /// </summary>
        /// <param name="index">The callback used to populate the underlying store.</param>
        public BatchPopulatedCache(LoadCachedBatchAsync<TKey, TValue> index, TimeSpan? expiration = null, IEqualityComparer<TKey> comparer = null) 
            : this(expiration, comparer)
        {
            this._fetch = index;
        }
        protected BatchPopulatedCache(TimeSpan? expiration = null, IEqualityComparer<TKey> comparer = null)
        {
            this.Comparer = comparer;
            this.ExpireAfter = expiration ?? CacheSettings.Default.Expiration;
        }
        #endregion

        #region Primary properties
        /// <summary>
        /// The maximal amount of time an entry should be cached once the value
        /// has been fetched.
        /// </summary>
        public TimeSpan ExpireAfter { get; set; }

        /// <summary>
        /// The comparer used to initialize the store of this cache.
        /// </summary>
        public IEqualityComparer<TKey> Comparer { get; protected set; }

        /// <summary>
        /// Reports zero until the first load completes instead of failing on a null store.
        /// </summary>
        public int Count => (this._cache == null ? 0 : this._cache.Count);
        #endregion

        #region Cache maintenance
        /// <summary>
        /// Invalidates the cache to ensure it is inspected next time data is
        /// requested. 
        /// </summary>
        public void Invalidate()
        {
            // Setting the time to MinValue makes IsValid false, so the next read reloads. The old
            // data stays readable in the meantime.
            this._lastCache = DateTime.MinValue;
        }

        /// <summary>
        /// Gets whether the cache has a valid data store. False indicates it
        /// either was expired or does not exist.
        /// </summary>
        public bool IsValid()
        {
            return Cache.IsValid(this._lastCache, this.ExpireAfter);
        }
        #endregion

        #region Values
        public async Task<bool> ContainsAsync(TKey id)
        {
            var store = await GetStoreAsync();

            return store.ContainsKey(id);
        }
        /// <summary>
        /// Awaits the store only for its side effect of loading or refreshing it.
        /// </summary>
        public async Task PulseAsync()
        {
            var store = await GetStoreAsync();
        }
        public async Task<IEnumerable<TValue>> ListAsync()
        {
            var store = await GetStoreAsync();

            return List(store);
        }
        private IEnumerable<TValue> List(Dictionary<TKey, TValue> store)
        {
            foreach (var item in store)
                yield return item.Value;
        }
        /// <summary>
        /// Reads whatever is loaded right now and never triggers a load. It returns nothing before
        /// the first load.
        /// </summary>
        public IEnumerable<TValue> ListUnchecked()
        {
            if (this._cache == null)
                yield break;

            foreach (var item in this._cache)
                yield return item.Value;
        }

        public async Task<TValue> GetAsync(TKey key)
        {
            var store = await GetStoreAsync();

            if (store.TryGetValue(key, out TValue value))
                return value;
            else
                return default;
        }
        public async Task<Try<TValue>> TryGetAsync(TKey key)
        {
            var store = await GetStoreAsync();

            if(store.TryGetValue(key, out TValue value))
                return (Try<TValue>)value;
            else
                return new Try<TValue>(success: false, default);
        }
        /// <summary>
        /// Never triggers a load. It returns default both before the first load and when the key is
        /// missing.
        /// </summary>
        public TValue GetUnchecked(TKey key)
        {
            //Try to get a current store
            if(this._cache != null && this._cache.TryGetValue(key, out TValue value))
            {
                return value;
            }
            else
                return default;
        }
        public bool TryGetUnchecked(TKey key, out TValue value)
        {
            if (this._cache == null)
            {
                value = default;
                return false;
            }

            return this._cache.TryGetValue(key, out value);
        }
        #endregion

        #region Store maintanence
        protected virtual Dictionary<TKey, TValue> GetCurrentStore()
        {
            return this._cache;
        }
        /// <summary>
        /// Gets the store used with this cache, populating it if necessary or
        /// would otherwise be expired. If there is no current store it will be
        /// created.
        /// </summary>
        protected async Task<Dictionary<TKey, TValue>> GetStoreAsync()
        {
            // With no store at all, callers must wait, because there is nothing older they could
            // return.
            if (this._cache == null)
                return await GetStoreBlockingAsync();

            //Not expired?
            if (IsValid())
                return this._cache;

            //Prevent duplicate fetch operations
            if (System.Threading.Interlocked.CompareExchange(ref this._cacheFetchEntered, 1, 0) != 0)
                return this._cache;

            // Only the caller that won the flag reaches this point. Others return the stale store
            // right away rather than waiting for the reload.
            try
            {
                await PopulateStore();
            }
            finally
            {
                //Mark as completed
                System.Threading.Interlocked.Exchange(ref this._cacheFetchEntered, 0);
            }
            // If the reload throws, the flag is still released and the exception reaches this
            // caller, while the previous store stays in place.
            return this._cache;
        }
        private async Task<Dictionary<TKey, TValue>> GetStoreBlockingAsync()
        {
            // A zero timeout tests the gate without waiting. The first caller takes it and loads;
            // later callers wait below.
            System.Threading.Interlocked.Increment(ref this._waiting);
            try
            {
                // After a successful load the gate may already be gone, but the store is then set.
                if (this._cache != null)
                    return this._cache;

                if(!this._gate.WaitOne(millisecondsTimeout: 0))
                    this._gate.WaitOne();
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref this._waiting);
            }

            // A waiter finds a store once an earlier caller has loaded it. It must still pass
            // the gate on, otherwise the next waiter would never wake.
            if(this._cache != null)
            {
                LeaveBlocking(success: true);
                return this._cache;
            }

            // When the earlier load failed, a woken waiter falls through to this point and tries
            // the load again itself.
            bool success = false;
            try
            {
                await PopulateStore();

                success = true;
            }
            finally
            {
                LeaveBlocking(success);
            }

            return this._cache;
        }
        /// <summary>
        /// Releases the gate for the next waiter. After a successful load with no one waiting, the
        /// gate is disposed, because with a non-null store GetStoreAsync no longer reaches the
        /// blocking path.
        /// </summary>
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

        /// <summary>
        /// Initializes the store, intended to commit the comparer.
        /// </summary>
        protected virtual Dictionary<TKey, TValue> InitStore()
        {
            if (this.Comparer == null)
                return new Dictionary<TKey, TValue>();
            else
                return new Dictionary<TKey, TValue>(this.Comparer);
        }
        /// <summary>
        /// Pushes the given store into this cache. Assumes the layer populating
        /// the cache and whether it is expired have both been verified already.
        /// </summary>
        protected virtual async Task PopulateStore()
        {
            Dictionary<TKey, TValue> store = InitStore();

            // Adds or overwrites, so a key reported twice in one batch keeps its last value
            // instead of throwing.
            Action<TKey, TValue> update =
                (key, value) => 
                {
                    if(!store.ContainsKey(key))
                    {
                        store.Add(key, value);
                    }
                    else
                    {
                        store[key] = value;
                    }
                };

            // The batch fills a fresh dictionary that readers cannot see. Only a completed fetch
            // reaches Push, so a failed fetch leaves the previous store untouched.
            await this._fetch(update);

            Push(store);
        }
        /// <summary>
        /// Pushes the given store into this cache. Assumes the layer populating
        /// the cache and whether it is expired have both been verified already.
        /// </summary>
        protected virtual void Push(Dictionary<TKey, TValue> store)
        {
            // The timestamp is taken when the load finishes, so the expiry window starts after the
            // fetch rather than before it.
            this._lastCache = DateTime.UtcNow;
            this._cache = store;
        }
        #endregion

        #region Interfaces
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumerates the current store without loading it first.
            var store = GetCurrentStore();
            return store == null
                ? Enumerable.Empty<KeyValuePair<TKey, TValue>>().GetEnumerator()
                : store.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Disposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Marks the cache disposed once; repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
                if(disposing && this._gate != null)
                {
                    this._gate.Dispose();
                    this._gate = null;
                }
            }
        }
        #endregion
    }
}
