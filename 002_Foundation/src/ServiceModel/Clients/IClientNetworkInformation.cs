/*
 * Client network state given as a connectivity string and an IPAddress.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("network")]
    public interface IClientNetworkInformation
    {
        String Connectivity { get; set; }
        IPAddress Address { get; set; }
    }
}
