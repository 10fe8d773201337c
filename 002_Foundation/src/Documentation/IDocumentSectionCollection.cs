using System.Collections.Generic;

namespace Foundation.Documentation
{
    /// <summary>
    /// Collection of IDocumentSection items, implemented by DocumentSectionCollection.
    /// </summary>
    public interface IDocumentSectionCollection : IList<IDocumentSection>
    {
    }
}
