/*
 * String-keyed attribute dictionary for documentation, serialized as "attributes", with Get and
 * Set helpers.
 */
using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Documentation {
    [DataObject("attributes")]
    public interface IDocumentAttributeCollection : IDictionary<string,object>
    {
        object Get(string name);
        void Set(string name,object value);
    }
}
