using System;

namespace Foundation.Serialization
{
    /// <summary>Contains information about a derived type definition. </summary>
    public class DerivedTypeMap : IDerivedTypeMap
    {
        /// <summary>
        /// No null checks here; DerivedTypeCollection.Add rejects a null Type or blank Name.
        /// </summary>
        public DerivedTypeMap(ISerializationName name, ITypeMap map)
        {
            Name = name;
            Type = map;
        }

        /// <summary>A data name associated with the derived type. </summary>
        public ISerializationName Name { get; protected internal set; }

        /// <summary>The derived type map definition. </summary>
        public ITypeMap Type { get; protected internal set; }
    }
}
