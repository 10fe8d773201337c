using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Caching
{
    /// <summary>
    /// A cache for holding a full set of results resulting from a batch query.
    /// This cache adds a second generically typed index used to help progam
    /// additional batch indexed values.
    /// </summary>
    public class BatchPopulatedCache<TKey, TValue, TIndex> : BatchPopulatedCache<TKey, TValue>
    {
        #region Child objects
        /// <summary>
        /// Shadows the base class callback. The base field stays null, so this class must override
        /// PopulateStore.
        /// </summary>
        private LoadCachedBatchAsync<TKey, TValue, TIndex> _fetch;

        //PopulateCache
        private Dictionary<TIndex, TKey> _index;
        private IEqualityComparer<TIndex> _indexComparer;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new cache that can be used to populate all values
        /// from a data source.
        /// </summary>
        /// <param name="index">The callback used to populate the underlying store.</param>
        public BatchPopulatedCache(
            LoadCachedBatchAsync<TKey, TValue, TIndex> index,
            TimeSpan? expiration = null,
            IEqualityComparer<TKey> comparer = null,
            IEqualityComparer<TIndex> indexComparer = null)
            : base(expiration, comparer)
        {
            this._fetch = index;
            this._indexComparer = indexComparer;
        }
        #endregion

        #region Primary properties
        /// <summary>
        /// The comparer used to initialize the store of this cache.
        /// </summary>
        public IEqualityComparer<TIndex> IndexComparer
        {
            get => this._indexComparer;
            protected set => this._indexComparer = value;
        }
        #endregion
        #region Store maintanence
        protected virtual Dictionary<TIndex, TKey> InitIndex()
        {
            if (this._indexComparer == null)
                return new Dictionary<TIndex, TKey>();
            else
                return new Dictionary<TIndex, TKey>(this._indexComparer);
        }
        /// <summary>
        /// Builds the store and the index together from one batch, so each index entry points at a
        /// key in the same load.
        /// </summary>
        protected override async Task PopulateStore()
        {
            Dictionary<TKey, TValue> store = InitStore();
            Dictionary<TIndex, TKey> index = InitIndex();

            Action<TKey, TValue, TIndex> update =
                (key, value, lookup) =>
                {
                    if (!store.ContainsKey(key))
                    {
                        store.Add(key, value);
                    }
                    else
                    {
                        store[key] = value;
                    }

                    // When two rows share a lookup value, the later row wins and takes the index
                    // entry.
                    if (!index.ContainsKey(lookup))
                    {
                        index.Add(lookup, key);
                    }
                    else
                    {
                        index[lookup] = key;
                    }
                };

            await this._fetch(update);

            // The index is assigned before the store is pushed, so a reader that finds the store
            // also finds its index. Between the two steps, a reader can pair the new index with the
            // previous store, and a lookup that misses in the store returns default.
            this._index = index;
            Push(store);
        }
        #endregion

        #region Values
        /// <summary>
        /// Awaiting the store also loads the index, because the two are filled in the same
        /// PopulateStore.
        /// </summary>
        private async Task<Dictionary<TIndex, TKey>> GetIndexAsync()
        {
            await GetStoreAsync();

            return this._index;
        }
        /// <summary>
        /// Resolves in two steps: lookup to key, then key to value. A key can be indexed without
        /// being in the store, for example when GetCurrentStore is overridden, and that case also
        /// yields default.
        /// </summary>
        public async Task<TValue> GetIndexAsync(TIndex key)
        {
            var store = await GetIndexAsync();

            if (!store.TryGetValue(key, out TKey value))
                return default;
            
            var cache = GetCurrentStore();
            if (cache.TryGetValue(value, out TValue cached))
                return cached;
            else
                return default;
        }
        public async Task<Try<TValue>> TryIndexAsync(TIndex key)
        {
            var store = await GetIndexAsync();

            if (!store.TryGetValue(key, out TKey value))
                return new Try<TValue>(success: false, default);

            var cache = GetCurrentStore();
            if (cache.TryGetValue(value, out TValue cached))
                return (Try<TValue>)cached;
            else
                return new Try<TValue>(success: false, default);
        }
        public async Task<TKey> GetIndexKeyAsync(TIndex key)
        {
            var store = await GetIndexAsync();

            if (!store.TryGetValue(key, out TKey value))
                return default(TKey);

            return value;
        }
        public async Task<Try<TKey>> TryIndexKeyAsync(TIndex key)
        {
            var store = await GetIndexAsync();

            if (store.TryGetValue(key, out TKey value))
                return (Try<TKey>)value;
            else
                return new Try<TKey>(success: false, default(TKey));
        }
        /// <summary>
        /// Never loads. Before the first load both the index and the store may be null, and either
        /// case yields default.
        /// </summary>
        public TValue GetIndexUnchecked(TIndex key)
        {
            //Try to get a current store
            if (this._index != null)
            {
                if (this._index.TryGetValue(key, out TKey value))
                {
                    return GetUnchecked(value);
                }
            }
            return default;
        }
        public bool TryIndexUnchecked(TIndex key, out TValue value)
        {
            //Try to get a current store
            if (this._index == null || !this._index.TryGetValue(key, out TKey lookup))
            {
                value = default;
                return false;
            }

            //Return whether the associated value exists
            return TryGetUnchecked(lookup, out value);
        }
        /// <summary>
        /// Resets the output to default on a miss, so callers never see a partially set value.
        /// </summary>
        public bool TryIndexKeyUnchecked(TIndex key, out TKey value)
        {
            //Try to get a current store
            if (this._index == null || !this._index.TryGetValue(key, out value))
            {
                value = default;
                return false;
            }

            return true;
        }
        #endregion
    }
}
