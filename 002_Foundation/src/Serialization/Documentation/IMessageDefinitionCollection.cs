using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Collection of IMessageDefinition items, implemented by MessageDefinitionCollection.
    /// </summary>
    public interface IMessageDefinitionCollection : IList<IMessageDefinition>
    {
    }
}
