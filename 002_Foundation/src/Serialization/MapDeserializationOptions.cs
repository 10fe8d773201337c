/*
 * Holds settings for deserializing mapped types: whether sources may pick derived types, whether
 * unknown keys throw, a key comparer, keys to skip, a type resolver and a dependency context. The
 * constructor turns on derived types and throwing and creates an empty case-insensitive SkipKeys
 * set. Copy carries over the other settings, but the copy's SkipKeys starts empty.
 */
using Foundation.Discovery;
using System;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public class MapDeserializationOptions
    {
        public MapDeserializationOptions()
        {
            AllowDerivedTypes = true;
            ThrowOnUnknown = true;
            SkipKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>TRUE to allow derived type selection from sources. </summary>
        public bool AllowDerivedTypes { get; set; }
        public bool ThrowOnUnknown { get; set; }
        public StringComparer Comparison { get; set; }
        public HashSet<string> SkipKeys { get; set; }
        public ISerializationTypeResolver TypeResolver { get; set; }
        public IDependencyLoadContext Dependencies { get; set; }
        public virtual MapDeserializationOptions Copy()
        {
            return new MapDeserializationOptions()
            {
                AllowDerivedTypes = AllowDerivedTypes,
                ThrowOnUnknown = ThrowOnUnknown,
                Comparison = Comparison,
                TypeResolver = TypeResolver,
                Dependencies = Dependencies
            };
        }
    }
}
