using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A collection containing a list of service documentation instances serialized
    /// to a remote caller.
    /// </summary>
    [DataObject]
    public class ServiceDocumentationCollection : List<IServiceDocumentation>, IServiceDocumentationCollection
    {
        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public ServiceDocumentationCollection()
            : base()
        { }

        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public ServiceDocumentationCollection(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public ServiceDocumentationCollection(IEnumerable<IServiceDocumentation> collection)
            : base(collection)
        { }
    }
}
