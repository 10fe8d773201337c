/*
 * Names a client's location by code and name plus a GeographicPoint. Unlike most client objects,
 * Coordinates has no initializer, so it keeps its default until assigned.
 */
using Foundation.Serialization;
using Foundation.Geography;
namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientLocationInformation
    : ClientProperties,
      IClientLocationInformation
    {
        [DataProperty("code")]
        public string Code { get; set; }
        [DataProperty("name")]
        public string Name { get; set; }
        [DataProperty("coordinates")]
        public GeographicPoint Coordinates { get; set; }
    }
}
