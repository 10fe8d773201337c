using System;
using System.Collections.Generic;

namespace Enterprise.Serialization
{
    /// <summary>
    /// This class represents a mapping of keys to properties and fields that define the relationship to other objects.
    /// </summary>
    public class SerializationKeyMap
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationKeyMap"/> class.
        /// </summary>
        internal SerializationKeyMap()
        {
            // Named key lookup ignores case, so "Id" and "ID" are the same key.
            Named = new Dictionary<string, DataKeyMap>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets or sets the local key that defines relationships to external types.
        /// </summary>
        public DataKeyMap Local { get; set; }

        /// <summary>
        /// Gets or sets the global key that defines relationships to all external objects.
        /// </summary>
        public DataKeyMap Global { get; set; }

        /// <summary>
        /// Gets or sets the friendly key that defines relationships to all external objects for non-JSON formatters.
        /// </summary>
        public DataKeyMap Friendly { get; set; }

        /// <summary>
        /// Gets or sets the named keys that define relationships to external types.
        /// </summary>
        public Dictionary<string, DataKeyMap> Named { get; private set; }
    }
}
