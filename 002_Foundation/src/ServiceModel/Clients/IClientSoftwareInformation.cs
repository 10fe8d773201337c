/*
 * Versions of the client application, framework and operating system, each given as a name and
 * version pair.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("software")]
    public interface IClientSoftwareInformation
    {
        IClientComponentVersion Application { get; set; }
        IClientComponentVersion Framework { get; set; }
        IClientComponentVersion OperatingSystem { get; set; }
    }
}
