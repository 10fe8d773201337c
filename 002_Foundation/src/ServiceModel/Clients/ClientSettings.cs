/*
 * Gathers what is known about a client into one data object: user agent, culture and language
 * lists, and location, time, hardware, software and network sections, each under a snake_case
 * name. Each section starts as an empty instance, so nested reads need no null check unless a
 * caller assigns null.
 */
using System.Security.Cryptography.X509Certificates;
using Foundation.Serialization;

#region Serialization

namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientSettings : ClientProperties, IClientSettings
    {
        [DataProperty("user_agent")]
        public string UserAgent { get; set; }

        [DataProperty("culture")]
        public IClientCultureCollection Culture { get; set; } = new ClientCultureCollection();

        [DataProperty("language")]
        public IClientCultureCollection Language { get; set; } = new ClientCultureCollection();

        [DataProperty("location")]
        public IClientLocationInformation Location { get; set; } = new ClientLocationInformation();

        [DataProperty("time")]
        public IClientTimeInformation Time { get; set; } = new ClientTimeInformation();

        [DataProperty("hardware")]
        public IClientHardwareInformation Hardware { get; set; } = new ClientHardwareInformation();

        [DataProperty("software")]
        public IClientSoftwareInformation Software { get; set; } = new ClientSoftwareInformation();

        [DataProperty("network")]
        public IClientNetworkInformation Network { get; set; } = new ClientNetworkInformation();

        /// <summary>
        /// Has no DataProperty attribute, unlike every other member here, so it gets no data name.
        /// </summary>
        public X509Certificate2 ClientCertificate { get; set; }
    }
}

#endregion
