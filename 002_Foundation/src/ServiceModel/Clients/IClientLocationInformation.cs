/*
 * Client location given as a code, a name and geographic point coordinates.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Geography;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("location")]
    public interface IClientLocationInformation
    {
        String Code { get; set; }
        String Name { get; set; }
        GeographicPoint Coordinates { get; set; }
    }
}
