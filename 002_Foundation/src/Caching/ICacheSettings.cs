/*
 * Cache options contract; ExcludeIfDefault is read-only here, though CacheSettings also lets
 * callers set it.
 */
namespace Foundation.Caching
{
    using System;

    public interface ICacheSettings
    {
        TimeSpan Expiration
        {
            get;
            set;
        }
        int? MaximumCapacity
        {
            get;
            set;
        }
        bool ExcludeIfDefault
        {
            get;
        }
        void Invalidate();
    }
}
