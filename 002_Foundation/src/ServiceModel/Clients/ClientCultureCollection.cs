/*
 * A list of strings that declares no members of its own. Its three constructors forward to
 * List<string> for empty, preset-capacity or copied contents.
 */
using System.Collections.Generic;
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientCultureCollection
    : List<string>,
      IClientCultureCollection
    {
        public ClientCultureCollection() {}
        public ClientCultureCollection(int capacity) : base(capacity) {}
        public ClientCultureCollection(IEnumerable<string> collection) : base(collection) {}
    }
}
