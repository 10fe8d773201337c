using System.Collections.Generic;
using Enterprise.Serialization;

namespace Core.Consumer.Announce.Backgrounds {
    /// <summary>
    /// A standard list of IDeviceBackground
    /// </summary>
    [DataRoot]
    public class DeviceBackgroundCollection : List<IDeviceBackground>, IDeviceBackgroundCollection {
        /// <summary>
        /// Constructs an instance given capacity
        /// </summary>
        /// <param name="capacity">The provided capacity.</param>
        public DeviceBackgroundCollection(int capacity) : base(capacity) { }
        /// <summary>
        /// Constructs an instance given the collection
        /// </summary>
        /// <param name="collection">The collection to initialize from.</param>
        public DeviceBackgroundCollection(IEnumerable<IDeviceBackground> collection) : base(collection) { }
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public DeviceBackgroundCollection() { }
    }
}
