/*
 * Holds one lazily loaded value and reloads it from a handler once it expires. The first load goes
 * through GetBlockingAsync: callers queue on an AutoResetEvent so that only one runs the handler
 * at a time. Once a load succeeds with nobody queued, the event is disposed and dropped. Later
 * refreshes never block: one caller reloads through an interlocked flag, while concurrent callers
 * get the current value. PopulateCache is the only place that writes the value, its load time and
 * its temporary lifetime.
 */
namespace Foundation.Caching
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;

    public class CacheSingleton<T> : IDisposable
    {
        private T _cache;
        private DateTime _lastCache = DateTime.MinValue;
        /// <summary>
        /// Receives the current cached value as its state argument.
        /// </summary>
        private FetchCacheEntryAsync<T> _handler;
        /// <summary>
        /// Lifetime supplied by the last successful load; while set, it takes the place of
        /// ExpireAfter.
        /// </summary>
        private TimeSpan? _temporaryExpiration;
        private bool _initialized;

        /// <summary>
        /// 0 when no refresh is running and 1 while one caller is reloading.
        /// </summary>
        private int _cacheFetchEntered;
        /// <summary>
        /// Starts signaled so the first caller passes without waiting. It becomes null once initial
        /// loading is finished or after Dispose.
        /// </summary>
        private AutoResetEvent? _gate = new AutoResetEvent(true);
        /// <summary>
        /// Callers currently blocked on the gate; the gate is disposed only when this is zero.
        /// </summary>
        private int _waiting;
        private bool _disposed;

        public CacheSingleton(
            FetchCacheEntryAsync<T> handler,
            TimeSpan? expire = null)
        {
            ExpireAfter = expire ?? CacheSettings.Default.Expiration;
            _handler = handler;
        }

        public CacheSingleton(
            FetchStatelessCacheAsync<T> handler,
            TimeSpan? expire = null)
        {
            ExpireAfter = expire ?? CacheSettings.Default.Expiration;
            // The stateless handler is wrapped so that an exception becomes a failed load and the
            // current value stays in place.
            CacheFetchWrapper<T> cacheFetchWrapper = new CacheFetchWrapper<T>(handler);
            _handler = cacheFetchWrapper.FetchCacheEntry;
        }

        public TimeSpan ExpireAfter
        {
            get;
            set;
        }

        public void Invalidate()
        {
            _lastCache = DateTime.MinValue;
        }

        /// <summary>
        /// Example: with ExpireAfter at 15 minutes and a last load that returned ExpireAfter of 1
        /// minute, the value counts as valid for 1 minute after that load.
        /// </summary>
        public bool IsValid()
        {
            return Cache.IsValid(
                _lastCache,
                _temporaryExpiration ?? ExpireAfter);
        }

        /// <summary>
        /// Never loads; before the first successful load this is default.
        /// </summary>
        public T GetUnchecked()
        {
            return _cache;
        }

        public async Task<T> GetAsync()
        {
            // Until a load has succeeded, callers take the blocking path so that none of them gets
            // an unloaded value.
            if(_initialized == false)
            {
                return await GetBlockingAsync();
            }

            if (IsValid() == true)
            {
                return _cache;
            }

            // Only the caller that flips the flag from 0 to 1 reloads; concurrent callers return
            // the current, possibly stale, value.
            if (Interlocked.CompareExchange(
                ref _cacheFetchEntered,
                1,
                0) != 0)
            {
                return _cache;
            }

            try
            {
                await PopulateCache();
            }
            finally
            {
                // The flag is reset in finally so that a throwing handler does not shut off every
                // later refresh.
                Interlocked.Exchange(
                    ref _cacheFetchEntered,
                    0);
            }

            return _cache;
        }

        [SuppressMessage(
            "Usage",
            "VSTHRD104:Offer async methods",
            Justification = "Blocking behaviors connot be expressed asynchronously.")]
        private async Task<T> GetBlockingAsync()
        {
            // Read once into a local because another thread can set the field to null at any
            // moment.
            AutoResetEvent? gate = _gate;
            // No gate means loading has already finished or the object was disposed; the current
            // value is returned, which is default if nothing ever loaded.
            if (gate == null)
            {
                return _cache;
            }

            try
            {
                // WaitOne(0) takes the signal without blocking when it is free. Auto-reset then
                // closes the gate for everyone else until LeaveBlocking sets it.
                if (gate.WaitOne(0) == false)
                {
                    _ = Interlocked.Increment(ref _waiting);
                    try
                    {
                        _ = gate.WaitOne();
                    }
                    finally
                    {
                        _ = Interlocked.Decrement(ref _waiting);
                    }

                    // Woken after another caller's successful load: the signal is passed on to the
                    // next waiter and the loaded value is returned. If that load had failed, this
                    // caller falls through and tries the handler itself.
                    if (_initialized == true)
                    {
                        LeaveBlocking(true);
                        return _cache;
                    }
                }
            }
            catch (ObjectDisposedException) when (_initialized == true)
            {
                return _cache;
            }

            bool success = false;
            try
            {
                success = await PopulateCache();
            }
            finally
            {
                // Runs even if the handler throws, so that queued callers are released.
                LeaveBlocking(success);
            }

            return _cache;
        }

        [SuppressMessage(
            "Usage",
            "VSTHRD104:Offer async methods",
            Justification = "Blocking behaviors connot be expressed asynchronously.")]
        private void LeaveBlocking(bool success)
        {
            // Set wakes one waiter, or leaves the gate open for the next caller. Disposal happens
            // only after a success with nobody waiting, and nulling the field routes later callers
            // straight to the value.
            _gate?.Set();
            if(success == true && _waiting <= 0)
            {
                try
                {
                    _gate?.Dispose();
                }
                finally
                {
                    _gate = null;
                }
            }
        }

        private async Task<bool> PopulateCache()
        {
            // A null result counts as a failure. On failure the previous value, load time and
            // temporary lifetime all stay as they were.
            TryCache<T>? newValue = await _handler.Invoke(_cache) ?? new TryCache<T>(
                    false,
                    default(T));
            if (newValue.Success == true)
            {
                _lastCache = DateTime.UtcNow;
                _cache = newValue.Result;
                _temporaryExpiration = newValue.ExpireAfter;
                _initialized = true;
            }

            return newValue.Success;
        }

        /// <summary>
        /// The _disposed flag makes repeated calls harmless. The gate is nulled so that blocking
        /// callers return the current value instead of waiting.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(_disposed == false)
            {
                _disposed = true;
                if (disposing == true)
                {
                    _gate?.Dispose();
                    _gate = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
