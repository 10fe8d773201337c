/*
 * Describes a client's time zone as a data object: code, name, UTC offset and current local time,
 * plus an unnamed TimeZoneInfo set in code.
 */
using System;
using Foundation.Serialization;

#region Serialization

namespace Foundation.ServiceModel.Clients
{
    [DataObject]
    public class ClientTimeInformation : ClientProperties, IClientTimeInformation
    {
        [DataProperty("code")]
        public string Code { get; set; }

        [DataProperty("name")]
        public string Name { get; set; }

        [DataProperty("offset")]
        public TimeSpan? Offset { get; set; }

        [DataProperty("current")]
        public DateTimeOffset? Current { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        /// <summary>
        /// Uses TimeZone, else a custom zone from Offset, else one from Current's offset, else
        /// null; an Offset of two hours gives the id "02:00:00". Each call builds a new zone, and
        /// CreateCustomTimeZone throws for offsets beyond 14 hours or with partial minutes.
        /// </summary>
        public TimeZoneInfo GetTimeZone()
        {
            var output = TimeZone;
            if (output != null)
                return output;
            if (Offset.HasValue)
                return TimeZoneInfo.CreateCustomTimeZone(Offset.Value.ToString(), Offset.Value, string.Empty, string.Empty);
            if (Current.HasValue)
                return TimeZoneInfo.CreateCustomTimeZone(Current.Value.Offset.ToString(), Current.Value.Offset, string.Empty, string.Empty);
            return null;
        }
    }
}

#endregion
