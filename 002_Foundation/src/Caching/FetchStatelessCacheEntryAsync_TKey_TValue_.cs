/*
 * Keyed async fetch returning a bare value; CacheEntryFetchWrapper adapts it.
 */
namespace Foundation.Caching
{
    using System.Threading.Tasks;

    public delegate Task<TValue> FetchStatelessCacheEntryAsync<TKey, TValue>(TKey key);
}
