/*
 * Wraps a parameterless fetch for CacheSingleton. The returned value converts implicitly into a
 * successful TryCache. Any exception is logged and becomes a failed TryCache, so the singleton
 * keeps its current value. The state argument is ignored.
 */
namespace Foundation.Caching
{
    using System;
    using System.Threading.Tasks;

    internal class CacheFetchWrapper<T>
    {
        internal CacheFetchWrapper(FetchStatelessCacheAsync<T> fetch)
        {
            Fetch = fetch;
        }

        internal FetchStatelessCacheAsync<T> Fetch { get; private set; }

        internal async Task<TryCache<T>> FetchCacheEntry(T value)
        {
            try
            {
                return await Fetch.Invoke();
            }
            catch (Exception ex)
            {
                Trace.TraceError(
                    ex,
                    null,
                    true);
                return new TryCache<T>(
                    false,
                    default);
            }
        }
    }
}
