/*
 * Stores a value under a key and returns the resulting cache entry.
 */
namespace Foundation.Caching
{
    public delegate CacheEntry<TKey, TValue> SetCacheEntry<TKey, TValue>(TKey key, TValue entry);
}
