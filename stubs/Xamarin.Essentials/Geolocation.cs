// Stand-in for the device's location and permissions (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public enum GeolocationAccuracy
    {
        Default,
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationAccuracy DesiredAccuracy { get; set; } = GeolocationAccuracy.Default;
    }

    public static class Geolocation
    {
        /// <summary>
        /// The device's position from RALRELIA_LOCATION ("latitude,longitude" in degrees); null,
        /// as on a device without a fix, when it is not set.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var text = Environment.GetEnvironmentVariable("RALRELIA_LOCATION");
            if (string.IsNullOrWhiteSpace(text))
                return Task.FromResult<Location>(null);
            var parts = text.Split(',');
            if (parts.Length != 2)
                throw new FormatException("RALRELIA_LOCATION must be \"latitude,longitude\".");
            return Task.FromResult(new Location(
                double.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
                double.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture)));
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Granted
    }

    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> Statuses = new Dictionary<Type, PermissionStatus>();

        /// <summary>
        /// A permission is Unknown until the app asks for it; this device's user grants what is
        /// asked, and the grant lasts as long as the process.
        /// </summary>
        public abstract class BasePermission
        {
            public Task<PermissionStatus> CheckStatusAsync()
            {
                lock (Statuses)
                    return Task.FromResult(Statuses.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Unknown);
            }

            public Task<PermissionStatus> RequestAsync()
            {
                lock (Statuses)
                    Statuses[GetType()] = PermissionStatus.Granted;
                return Task.FromResult(PermissionStatus.Granted);
            }
        }

        public class Camera : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }
    }
}
