/*
 * Client time zone code and name, a nullable offset and current time, and GetTimeZone to obtain a
 * TimeZoneInfo.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel.Clients
{
    [DataObject("time")]
    public interface IClientTimeInformation
    {
        String Code { get; set; }
        String Name { get; set; }
        TimeSpan? Offset { get; set; }
        DateTimeOffset? Current { get; set; }

        TimeZoneInfo GetTimeZone();
    }
}
