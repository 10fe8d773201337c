using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Represents a collection of property definitions.
    /// </summary>
    [DataObject]
    public class PropertyDefinitionCollection : List<IPropertyDefinition>, IPropertyDefinitionCollection
    {
        /// <summary>
        /// Initializes a new <see cref="PropertyDefinitionCollection" /> instance.
        /// </summary>
        public PropertyDefinitionCollection()
        { }
        /// <summary>
        /// Initializes a new <see cref="PropertyDefinitionCollection" /> instance.
        /// </summary>
        /// <param name="capacity">The base capacity of the collection.</param>
        public PropertyDefinitionCollection(int capacity)
            : base(capacity)
        { }
        /// <summary>
        /// Initializes a new <see cref="PropertyDefinitionCollection" /> instance.
        /// </summary>
        /// <param name="collection">The enumerable collection to include in the collection instance.</param>
        public PropertyDefinitionCollection(IEnumerable<IPropertyDefinition> collection)
            : base(collection)
        { }
    }
}
