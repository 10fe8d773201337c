/*
 * Records a connectivity label and an address for a client; both start null, and Address holds a
 * System.Net.IPAddress object rather than text.
 */
using System.Net;
using Foundation.Serialization;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientNetworkInformation
    : ClientProperties,
      IClientNetworkInformation
    {
        [DataProperty("connectivity")]
        public string Connectivity { get; set; }
        [DataProperty("address")]
        public IPAddress Address { get; set; }
    }
}
