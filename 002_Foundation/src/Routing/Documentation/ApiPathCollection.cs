using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A collection containing a list of API path information serialized
    /// to a remote caller.
    /// </summary>
    [DataObject]
    public class ApiPathCollection : List<IApiPath>, IApiPathCollection
    {
        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ApiPathCollection()
            : base()
        { }

        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ApiPathCollection(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Initializes the options collection.
        /// </summary>
        public ApiPathCollection(IEnumerable<IApiPath> collection)
            : base(collection)
        { }
    }
}
