using System.Collections.Generic;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Collection of IMessageDefinitionReference items, implemented by MessageDefinitionReferenceCollection.
    /// </summary>
    public interface IMessageDefinitionReferenceCollection : IList<IMessageDefinitionReference>
    {
    }
}
