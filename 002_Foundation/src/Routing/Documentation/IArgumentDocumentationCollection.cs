using System.Collections.Generic;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// Collection of IArgumentDocumentation items, implemented by ArgumentDocumentationCollection.
    /// </summary>
    public interface IArgumentDocumentationCollection : IList<IArgumentDocumentation>
    {
    }
}
