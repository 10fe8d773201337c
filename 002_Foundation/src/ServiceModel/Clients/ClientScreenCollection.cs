using System.Collections;
using System.Collections.Generic;
using Foundation.Serialization;

#region Serialization

namespace Foundation.ServiceModel.Clients
{
    /// <summary>Contains a collection of apparent screens on a client device. </summary>
    [DataObject]
    public class ClientScreenCollection : List<IClientScreen>, IClientScreenCollection
    {
        /// <summary>
        /// These constructors only forward to List, so capacity and seeding behave as List does.
        /// </summary>
        public ClientScreenCollection() : base() { }
        public ClientScreenCollection(int capacity) : base(capacity) { }
        public ClientScreenCollection(IEnumerable<IClientScreen> collection) : base(collection) { }
    }
}

#endregion
