/*
 * A service map entry that adds an optional ID and a display name to the shared settings.
 */
using Foundation.Configuration;
using Foundation.Serialization;
using System;
namespace Foundation.Discovery.Configuration
{
    [DataObject("configuration_service")]
    public class ConfigurationServiceSettings : ConfigurationDiscoverySettings
    {
        [DataProperty("id")]
        public Guid? Id { get; set; }

        [DataProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The URI is supplied by the caller, which passes the requested service name; it is not
        /// stored in the entry.
        /// </summary>
        public IService ToService(string uri, IServiceDiscovery discovery, IServiceDiscovery providedBy)
        {
            return new Service(discovery, providedBy)
            {
                Id = Id,
                Uri = uri,
                Name = Name
            };
        }

        /// <summary>
        /// Links the version to the given service and fills its dependency from ToDependency; the
        /// version's Configuration stays unset here.
        /// </summary>
        public IServiceVersion ToServiceVersion(IService service, IServiceDiscovery discovery, IServiceDiscovery providedBy)
        {
            return new ServiceVersion(discovery, providedBy)
            {
                Service = service,
                Dependency = this.ToDependency()
            };
        }
    }

}
