/*
 * Keeps one process-wide invalidation time and tests cached timestamps against it and an optional
 * lifetime, and also disposes and empties retired entry stores. After InvalidateAllStores runs,
 * every timestamp taken at or before that moment fails both IsValid checks.
 */
namespace Foundation.Caching
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public static class Cache
    {
        private static DateTime _globalInvalidUtc = DateTime.MinValue;
        public static void InvalidateAllStores()
        {
            _globalInvalidUtc = DateTime.UtcNow;
        }

        public static bool IsValid(
            DateTime cached,
            TimeSpan duration)
        {
            // Both checks are strict: a value cached at time T with a five-minute duration passes
            // until just before T plus five minutes, and only if the global invalidation time is
            // earlier than T.
            return _globalInvalidUtc < cached && DateTime.UtcNow < cached.Add(duration);
        }

        public static bool IsValid(
            DateTime cached)
        {
            return _globalInvalidUtc < cached;
        }

        public static Task CleanExpiredStore<TIndex, TKey, TValue>(
            ConcurrentDictionary<TIndex, CacheEntry<TKey, TValue>>? expired)
        {
            if (expired == null)
            {
                return Task.CompletedTask;
            }
            try
            {
                foreach (KeyValuePair<TIndex, CacheEntry<TKey, TValue>> value in expired)
                {
                    value.Value.Dispose();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(
                        ex,
                        null,
                        true);
            }
            finally
            {
                // Runs even when a Dispose throws, so the loop stops at that entry and the rest
                // are cleared without being disposed.
                expired?.Clear();
            }

            return Task.CompletedTask;
        }
    }
}
