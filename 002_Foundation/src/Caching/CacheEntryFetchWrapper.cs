/*
 * Adapts a keyed fetch that returns a bare value into one that returns TryCache, turning
 * exceptions into failures. A returned value converts implicitly into a successful TryCache. On an
 * exception the error is logged and a failed TryCache with a default result comes back, so the
 * caller keeps whatever it already has.
 */
namespace Foundation.Caching
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal class CacheEntryFetchWrapper<TKey, TValue>
    {
        internal CacheEntryFetchWrapper(
            FetchStatelessCacheEntryAsync<TKey, TValue> fetch,
            bool thrownOnDefault)
        {
            Fetch = fetch;
            ThrownOnDefault = thrownOnDefault;
        }

        internal FetchStatelessCacheEntryAsync<TKey, TValue> Fetch { get; private set; }

        internal bool ThrownOnDefault { get; private set; }

        internal async Task<TryCache<TValue>> FetchCacheEntry(
            TKey id,
            TValue value)
        {
            try
            {
                return await Fetch.Invoke(id);
            }
            catch (Exception ex)
            {
                // Rethrows only when ThrownOnDefault is set and the caller's current value equals
                // default, so there is nothing for it to fall back on. CacheUniqueIndex passes
                // false, so for that caller this branch never rethrows.
                if (ThrownOnDefault &&
                    EqualityComparer<TValue>.Default.Equals(value, default))
                {
                    throw;
                }

                Trace.TraceError(
                    ex,
                    null,
                    true);
                return new TryCache<TValue>(
                    false,
                    default);
            }
        }
    }
}
