using System.Collections.Generic;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// Collection of IOperationDocumentation items, implemented by OperationDocumentationCollection.
    /// </summary>
    public interface IOperationDocumentationCollection : IList<IOperationDocumentation>
    {
    }
}
