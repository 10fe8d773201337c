using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Collection of IPropertyDefinition items, implemented by PropertyDefinitionCollection.
    /// </summary>
    public interface IPropertyDefinitionCollection : IList<IPropertyDefinition>
    {
    }
}
