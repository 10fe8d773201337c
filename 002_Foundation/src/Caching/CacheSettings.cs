/*
 * Holds the expiration, capacity and exclude-if-default options that cache types read through
 * ICacheSettings.
 */
namespace Foundation.Caching
{
    using System;

    public class CacheSettings : ICacheSettings
    {
        /// <summary>
        /// Builds a new instance on each read (15 minutes, capacity 100000), so changing one copy
        /// never affects another.
        /// </summary>
        public static CacheSettings Default =>
            new CacheSettings
            {
                Expiration = TimeSpan.FromMinutes(15),
                MaximumCapacity = 100000,
                ExcludeIfDefault = false
            };

        public TimeSpan Expiration
        {
            get;
            set;
        }

        public int? MaximumCapacity
        {
            get;
            set;
        }

        public bool ExcludeIfDefault
        {
            get;
            set;
        }

        private DateTime _invalidateBefore = DateTime.MinValue;
        public void Invalidate()
        {
            _invalidateBefore = DateTime.UtcNow;
        }
    }
}
