/*
 * Parameterless async fetch; CacheFetchWrapper adapts it to FetchCacheEntryAsync.
 */
namespace Foundation.Caching
{
    using System.Threading.Tasks;

    public delegate Task<T> FetchStatelessCacheAsync<T>();
}
