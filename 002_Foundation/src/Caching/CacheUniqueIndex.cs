/*
 * Maps a unique secondary key, taken from each value by _getIndexKey, to the primary key of a
 * cache entry, and resolves lookups through callbacks that the owning cache passes to
 * ConfigureStores. Mappings live in two generations: ConfigureStores turns active into expiring,
 * and lookups that hit expiring move the mapping back into active. On a miss, the fetch delegate
 * is called and its result is stored through _setEntry. When Expiration is zero or negative the
 * maps are bypassed and every lookup fetches. ConfigureStores must run before Update, Remove or
 * any lookup, because those dereference its settings and callbacks with the null-forgiving
 * operator.
 */
namespace Foundation.Caching
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class CacheUniqueIndex<TIndex, TKey, TValue> : ICacheIndex<TKey, TValue>
    {
        /// <summary>
        /// Used only by Clear, so that both generations are detached as one step.
        /// </summary>
        private readonly object _syncRoot = new object();

        /// <summary>
        /// These five fields are set by ConfigureStores or the constructors; the callbacks stay
        /// null until ConfigureStores runs.
        /// </summary>
        private Action? _reviewStores;
        private TryGetIndexKey<TValue, TIndex>? _getIndexKey;
        private GetCacheEntry<TKey, TValue>? _getEntry;
        private SetCacheEntry<TKey, TValue>? _setEntry;
        private FetchCacheEntryAsync<TIndex, KeyValuePair<TKey, TValue>>? _fetch;

        /// <summary>
        /// Active receives new mappings. Expiring is the previous generation: it is still searched
        /// and drains as its hits are promoted.
        /// </summary>
        private ConcurrentDictionary<TIndex, TKey>? _active;
        private ConcurrentDictionary<TIndex, TKey>? _expiring;
        /// <summary>
        /// Creation times of each generation; rotation compares only the active one against the
        /// expiration.
        /// </summary>
        private DateTime? _activeInitialized;
        private DateTime? _expiringInitialized;
        private ICacheSettings? _settings;

        public CacheUniqueIndex(
            TryGetIndexKey<TValue, TIndex> getIndexKey,
            FetchCacheEntryAsync<TIndex, KeyValuePair<TKey, TValue>> fetch,
            IEqualityComparer<TIndex>? comparer = null)
        {
            _fetch = fetch;
            _getIndexKey = getIndexKey;
            Comparer = comparer;
        }

        public CacheUniqueIndex(
            TryGetIndexKey<TValue, TIndex> getIndexKey,
            FetchStatelessCacheEntryAsync<TIndex, KeyValuePair<TKey, TValue>> fetch,
            IEqualityComparer<TIndex>? comparer = null)
        {
            // Rethrow is disabled here, so a throwing stateless fetch is logged and becomes a
            // miss.
            CacheEntryFetchWrapper<TIndex, KeyValuePair<TKey, TValue>> cacheEntryFetchWrapper = new CacheEntryFetchWrapper<TIndex, KeyValuePair<TKey, TValue>>(
                fetch,
                false);
            _fetch = cacheEntryFetchWrapper.FetchCacheEntry;
            _getIndexKey = getIndexKey;
            Comparer = comparer;
        }

        /// <summary>
        /// Applied to every new active dictionary; null means default equality.
        /// </summary>
        public IEqualityComparer<TIndex>? Comparer
        {
            get;
            private set;
        }

        public void ConfigureStores(
            ICacheSettings settings,
            Action? reviewStores,
            GetCacheEntry<TKey, TValue> getEntry,
            SetCacheEntry<TKey, TValue> setEntry)
        {
            _reviewStores = reviewStores;
            _getEntry = getEntry;
            _setEntry = setEntry;
            _settings = settings;

            // Rotation returns the expiring generation it replaced; that generation is cleared
            // here.
            ConfigureStores()?.Clear();
        }

        private ConcurrentDictionary<TIndex, TKey>? ConfigureStores()
        {
            ConcurrentDictionary<TIndex, TKey>? expired = _expiring;
            // The active generation is kept as expiring only if it is younger than two
            // expirations. Example: with Expiration at 15 minutes and active created at 10:00, a
            // call at 10:20 keeps it as expiring, while a call at 10:31 drops both generations. On
            // the first call the null time becomes DateTime.MinValue, so nothing is kept.
            if(DateTime.UtcNow >= _activeInitialized.GetValueOrDefault().Add(_settings!.Expiration).Add(_settings!.Expiration) == true)
            {
                _expiringInitialized = null;
                _expiring = null;
            }
            else
            {
                _expiringInitialized = _activeInitialized;
                _expiring = _active;
            }

            _activeInitialized = DateTime.UtcNow;
            if (Comparer == null)
            {
                _active = new ConcurrentDictionary<TIndex, TKey>();
            }
            else
            {
                _active = new ConcurrentDictionary<TIndex, TKey>(Comparer);
            }

            return expired;
        }

        public void Update(
            CacheEntry<TKey, TValue> entry,
            TValue replaced)
        {
            // The old index key is removed from both generations first, so that a changed index
            // key no longer points at this primary key. An unchanged index key is removed and then
            // re-added.
            if(_getIndexKey!(replaced, out TIndex indexRemove) == true)
            {
                _ = _active!.TryRemove(indexRemove, out _);
                _ = _expiring?.TryRemove(indexRemove, out _);
            }

            if (_getIndexKey!(entry.Value, out TIndex indexAdd) == true)
            {
                // Overwrites any existing mapping, so for a repeated index key the last update
                // wins.
                _ = _active!.AddOrUpdate(
                    indexAdd,
                    entry.Key,
                    (k, v) => entry.Key);
            }
        }

        public void Remove(TKey key, TValue value)
        {
            if (_getIndexKey!(value, out TIndex index) == true)
            {
                _ = _active!.TryRemove(index, out _);
                _ = _expiring?.TryRemove(index, out _);
            }
        }

        /// <summary>
        /// Both stores are detached under the lock and cleared outside it. Until ConfigureStores
        /// runs again, Contains finds nothing.
        /// </summary>
        public void Clear()
        {
            ConcurrentDictionary<TIndex, TKey>? expiringRemove;
            ConcurrentDictionary<TIndex, TKey>? activeRemove;
            lock (_syncRoot)
            {
                expiringRemove = _expiring;
                _expiring = null;
                _expiringInitialized = null;

                activeRemove = _active;
                _active = null;
                _activeInitialized = null;
            }

            activeRemove?.Clear();
            expiringRemove?.Clear();
        }

        /// <summary>
        /// Checks both generations without promoting, fetching or calling the review callback.
        /// </summary>
        public bool Contains(TIndex key)
        {
            return (_active != null && _active.ContainsKey(key) == true)
                || (_expiring != null && _expiring.ContainsKey(key) == true);
        }

        public async Task<TValue?> GetAsync(
            TIndex key,
            bool preventFetch = false)
        {
            return await GetAsync(key, default, preventFetch);
        }

        public async Task<TValue?> GetAsync(
            TIndex key,
            TValue defaultValue,
            bool preventFetch = false)
        {
            // With no caching, each call fetches directly. defaultValue is returned when fetching
            // is unavailable or prevented, or when the fetch returns null or fails.
            if (_settings!.Expiration <= TimeSpan.Zero)
            {
                if (_fetch == null || preventFetch == true)
                {
                    return defaultValue;
                }

                TryCache<KeyValuePair<TKey, TValue>> tryCacheEntry = await _fetch(key, default);
                if (tryCacheEntry == null || tryCacheEntry.Success == false)
                {
                    return defaultValue;
                }

                return tryCacheEntry.Result.Value;
            }

            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);
            // An entry with no CachedAt counts as a miss.
            return entry.CachedAt.HasValue ? entry.Value : defaultValue;
        }

        public async Task<TryCache<TValue>?> TryGetAsync(
            TIndex key,
            bool preventFetch = false)
        {
            if (_settings!.Expiration <= TimeSpan.Zero)
            {
                if (_fetch == null || preventFetch == true)
                {
                    return new TryCache<TValue>(
                        false,
                        default);
                }

                TryCache<KeyValuePair<TKey, TValue>> tryCacheEntry = await _fetch(key, default);
                // ExpireAfter of zero marks a result that was not cached.
                return new TryCache<TValue>(
                        tryCacheEntry.Success,
                        tryCacheEntry.Result.Value)
                    {
                        ExpireAfter = TimeSpan.Zero
                    };
            }

            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);
            return new TryCache<TValue>
            {
                Success = entry.CachedAt.HasValue,
                Result = entry.Value,
                ExpireAfter = entry.CalculateRemainingTime(_settings)
            };
        }

        public Task<TKey?> GetPrimaryKeyAsync(
            TIndex key,
            bool preventFetch = false)
        {
            return GetPrimaryKeyAsync(
                key,
                default,
                preventFetch);
        }

        public async Task<TKey?> GetPrimaryKeyAsync(
            TIndex key,
            TKey defaultValue,
            bool preventFetch = false)
        {
            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);
            return entry.CachedAt.HasValue ? entry.Key : defaultValue;
        }

        public async Task<Try<TKey>> TryPrimaryKeyAsync(
            TIndex key,
            bool preventFetch = false)
        {
            CacheEntry<TKey, TValue> entry = await GetEntryAsync(key, preventFetch);
            return entry.CachedAt.HasValue ?
                new Try<TKey>(entry.Key)
                : new Try<TKey>(
                    false,
                    default);
        }

        public async Task<CacheEntry<TKey, TValue>> GetEntryAsync(
            TIndex key,
            bool preventFetch = false)
        {
            // Direct fetch path without the maps. A result is wrapped into a new entry but not
            // stored.
            if (_settings!.Expiration <= TimeSpan.Zero)
            {
                if (_fetch == null || preventFetch == true)
                {
                    return new CacheEntry<TKey, TValue>(default);
                }

                TryCache<KeyValuePair<TKey, TValue>> tryCacheEntry = await _fetch(key, default);
                if (tryCacheEntry.Success == true)
                {
                    return new CacheEntry<TKey, TValue>(
                        tryCacheEntry.Result.Key,
                        tryCacheEntry.Result.Value);
                }

                return new CacheEntry<TKey, TValue>(default);
            }

            // The owner's review callback runs before every cached lookup, so ConfigureStores must
            // have supplied a non-null one.
            _reviewStores!();
            bool located = false;
            TKey located_key = default;
            if (_active != null && _active.TryGetValue(key, out located_key) == true)
            {
                located = true;
            }
            else if (_expiring != null && _expiring.TryGetValue(key, out located_key) == true)
            {
                // Promotes the hit into active. If another thread already added the key,
                // AddOrUpdate keeps that mapping, and the returned key is whatever ended up in
                // active.
                located_key = _active!.AddOrUpdate(
                            key,
                            located_key,
                            (k, v) => v);

                // Removed from expiring so that the mapping lives in active only.
                _ = _expiring.TryRemove(key, out _);
                located = true;
            }
            else
            {
                located_key = default;
            }

            if(located == true)
            {
                // The located primary key is turned into an entry by the owner's lookup callback.
                return await _getEntry!(located_key);
            }

            if (_fetch == null || preventFetch == true)
            {
                return new CacheEntry<TKey, TValue>(default);
            }

            // Miss: the fetch runs with default state. A success is stored through _setEntry,
            // which returns the new entry.
            TryCache<KeyValuePair<TKey, TValue>> response = await _fetch!(key, default);
            if (response.Success == false)
            {
                return new CacheEntry<TKey, TValue>(default);
            }
            return _setEntry!(response.Result.Key, response.Result.Value);
        }
    }
}
