using System.Collections.Generic;
using Enterprise.Serialization;

namespace Core.Consumer.Announce.Notice {
    /// <summary>
    /// A standard list of IPlatformNotice
    /// </summary>
    [DataRoot]
    public class PlatformNoticeCollection : List<IPlatformNotice>, IPlatformNoticeCollection {
        /// <summary>
        /// Constructs an instance given capacity
        /// </summary>
        /// <param name="capacity">The provided capacity.</param>
        public PlatformNoticeCollection(int capacity) : base(capacity) { }
        /// <summary>
        /// Constructs an instance given the collection
        /// </summary>
        /// <param name="collection">The collection to initialize from.</param>
        public PlatformNoticeCollection(IEnumerable<IPlatformNotice> collection) : base(collection) { }
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public PlatformNoticeCollection() { }
    }
}
