/*
 * Keyed async fetch given a state value, returning a TryCache.
 */
namespace Foundation.Caching
{
    using System.Threading.Tasks;

    public delegate Task<TryCache<TValue>> FetchCacheEntryAsync<TKey, TValue>(
        TKey key,
        TValue state);
}
