using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Collection of IEnumDefinition items, implemented by EnumDefinitionCollection.
    /// </summary>
    public interface IEnumDefinitionCollection : IList<IEnumDefinition>
    {
    }
}
