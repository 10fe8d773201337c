/*
 * Maps serialization names to derived type maps. Listing is recursive by default or can be limited
 * to a namespace uri. Lookups and additions take a name with an optional namespace, or a
 * ready-made map.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public interface IDerivedTypeCollection : IEnumerable<IDerivedTypeMap>
    {
        int Count { get; }

        IEnumerable<IDerivedTypeMap> List(bool recursive = true);
        IEnumerable<IDerivedTypeMap> ListNamespace(string uri, bool recursive = true);
        
        ITypeMap Get(String name, string namespaceUri = default);
        ITypeMap Get(ISerializationName name);

        void Add(IDerivedTypeMap map);
        void Add(ITypeMap map, string name, string namespaceUri = default);
    }
}
