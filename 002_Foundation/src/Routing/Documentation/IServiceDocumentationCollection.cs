using System.Collections.Generic;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// Collection of IServiceDocumentation items, implemented by ServiceDocumentationCollection.
    /// </summary>
    public interface IServiceDocumentationCollection : IList<IServiceDocumentation>
    {
    }
}
