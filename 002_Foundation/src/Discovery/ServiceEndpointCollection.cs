/*
 * A list of service endpoints that can clone itself by calling Copy on every entry.
 */
using System.Collections.Generic;

namespace Foundation.Discovery
{
    public class ServiceEndpointCollection : List<IServiceEndpoint>
    {
        public ServiceEndpointCollection() { }
        public ServiceEndpointCollection(int capacity) : base(capacity) { }
        public ServiceEndpointCollection(IEnumerable<IServiceEndpoint> collection) : base(collection) { }

        public ServiceEndpointCollection Copy()
        {
            // Presized to Count; an entry that is null would throw when its Copy is called.
            var copy = new ServiceEndpointCollection(Count);
            foreach (var item in this)
                copy.Add(item.Copy());
            return copy;
        }
    }
}
