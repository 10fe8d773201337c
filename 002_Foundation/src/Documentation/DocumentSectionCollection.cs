using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Documentation
{
    /// <summary>
    /// Provides a collection of documentation elements
    /// </summary>
    [DataObject]
    public class DocumentSectionCollection 
        : List<IDocumentSection>, IDocumentSectionCollection
    {
        /// <summary>
        /// Initializes an empty collection
        /// </summary>
        public DocumentSectionCollection()
        {
        }

        /// <summary>
        /// Initializes an empty collecion with the given size
        /// </summary>
        /// <param name="capacity"></param>
        public DocumentSectionCollection(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a collection from another collection
        /// </summary>
        /// <param name="collection"></param>
        public DocumentSectionCollection(IEnumerable<IDocumentSection> collection)
            : base(collection)
        {
        }
    }
}
