using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A collection containing a list of operation documenation instances serialized
    /// to a remote caller.
    /// </summary>
    [DataObject]
    public class OperationDocumentationCollection : List<IOperationDocumentation>, IOperationDocumentationCollection
    {
        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public OperationDocumentationCollection()
            : base()
        { }

        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public OperationDocumentationCollection(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Initializes the documentation collection.
        /// </summary>
        public OperationDocumentationCollection(IEnumerable<IOperationDocumentation> collection)
            : base(collection)
        { }
    }
}
