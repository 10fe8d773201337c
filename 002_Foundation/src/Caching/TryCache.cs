/*
 * Result of a cache fetch: a success flag, an optional value and an optional lifetime.
 * CacheSingleton uses that lifetime in place of its own ExpireAfter.
 */
namespace Foundation.Caching
{
    using System;

    public class TryCache<TResult>
    {
        /// <summary>
        /// Leaves Success false and Result default.
        /// </summary>
        public TryCache()
        {
        }

        public TryCache(TResult result)
        {
            Success = true;
            Result = result;
        }

        public TryCache(
            bool success,
            TResult? result = default)
        {
            Success = success;
            Result = result;
        }

        public bool Success
        {
            get;
            set;
        }

        public TResult? Result
        {
            get;
            set;
        }

        public TimeSpan? ExpireAfter
        {
            get;
            set;
        }

        public bool To(out TResult? result)
        {
            result = Result;
            return Success;
        }

        /// <summary>
        /// Lets a fetch return a plain value, which always counts as a success.
        /// </summary>
        public static implicit operator TryCache<TResult>(TResult right)
        {
            return new TryCache<TResult>(right);
        }

        /// <summary>
        /// False for a null reference as well as for a failure.
        /// </summary>
        public static implicit operator bool(TryCache<TResult>? right)
        {
            return right?.Success == true;
        }

        /// <summary>
        /// Yields Result even when Success is false, and default for a null reference.
        /// </summary>
        public static implicit operator TResult?(TryCache<TResult>? right)
        {
            return right == null ? default : right.Result;
        }
    }
}
