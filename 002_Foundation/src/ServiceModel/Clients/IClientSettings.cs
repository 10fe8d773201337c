/*
 * Client context that IRouteRequest exposes as Client. It holds the user agent, culture and
 * language lists, location, time, hardware, software and network details, and a client
 * certificate.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("client_settings")]
    public interface IClientSettings
    {
        String UserAgent { get; set; }

        IClientCultureCollection Culture { get; set; }
        IClientCultureCollection Language { get; set; }

        IClientLocationInformation Location { get; set; }

        IClientTimeInformation Time { get; set; }
        IClientHardwareInformation Hardware { get; set; }
        IClientSoftwareInformation Software { get; set; }
        IClientNetworkInformation Network { get; set; }

        X509Certificate2 ClientCertificate { get; set; }
    }
}
