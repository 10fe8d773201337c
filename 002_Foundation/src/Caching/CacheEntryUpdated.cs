/*
 * Callback given an updated cache entry and the value it replaced; CacheUniqueIndex.Update has
 * this shape.
 */
namespace Foundation.Caching
{
    public delegate void CacheEntryUpdated<TKey, TValue>(CacheEntry<TKey, TValue> entry, TValue replaced);
}
