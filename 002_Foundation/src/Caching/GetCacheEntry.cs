/*
 * Asynchronously looks up a cache entry by its primary key.
 */
namespace Foundation.Caching
{
    using System.Threading.Tasks;

    public delegate Task<CacheEntry<TKey, TValue>> GetCacheEntry<TKey, TValue>(TKey key);
}
