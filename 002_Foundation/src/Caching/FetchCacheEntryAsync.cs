/*
 * Async fetch given the current value as state, returning a TryCache.
 */
namespace Foundation.Caching
{
    using System.Threading.Tasks;

    public delegate Task<TryCache<T>> FetchCacheEntryAsync<T>(T state);
}
