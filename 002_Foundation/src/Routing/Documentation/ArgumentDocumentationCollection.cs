using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A collection containing argument documentation serialized to
    /// a remote caller.
    /// </summary>
    [DataObject]
    public class ArgumentDocumentationCollection : List<IArgumentDocumentation>, IArgumentDocumentationCollection
    {
        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ArgumentDocumentationCollection()
            : base()
        { }

        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ArgumentDocumentationCollection(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ArgumentDocumentationCollection(IEnumerable<IArgumentDocumentation> collection)
            : base(collection)
        { }
    }
}
