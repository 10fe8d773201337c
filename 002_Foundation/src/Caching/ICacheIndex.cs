/*
 * Contract for a secondary index kept beside a cache. ConfigureStores hands over the settings and
 * callbacks, then Update, Remove and Clear keep the index in step.
 */
namespace Foundation.Caching
{
    using System;

    public interface ICacheIndex<TKey, TValue>
    {
        void ConfigureStores(
            ICacheSettings settings,
            Action reviewStores,
            GetCacheEntry<TKey, TValue> getEntry,
            SetCacheEntry<TKey, TValue> setEntry);
        void Update(
            CacheEntry<TKey, TValue> entry,
            TValue replaced);
        void Remove(TKey key, TValue value);
        void Clear();
    }
}
