/*
 * Name and version strings for one client component, such as its application.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("component_version")]
    public interface IClientComponentVersion
    {
        String Name { get; set; }
        String Version { get; set; }
    }
}
