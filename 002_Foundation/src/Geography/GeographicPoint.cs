/*
 * Stores latitude, longitude and optional elevation in decimal degrees, and measures the
 * great-circle distance between two points with the haversine formula. The instance overloads pass
 * this as the origin, and the two-argument forms default to miles. Every path therefore ends in
 * the four-argument static method. That method converts to double, works in radians and casts the
 * result back to decimal.
 */
using Foundation.Serialization;
using System;

namespace Foundation.Geography
{
    [DataObject("point")]
    public class GeographicPoint
    {
        /// <summary>
        /// Sphere radii; the one chosen fixes the unit of the returned distance.
        /// </summary>
        public const double EarthRadiusInMiles = 3956.0;
        public const double EarthRadiusInKilometers = 6367.0;

        public GeographicPoint()
        {
        }

        public GeographicPoint(decimal latitude, decimal longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        [DataAttribute("lat")]
        public decimal Latitude { get; set; }

        [DataAttribute("long")]
        public decimal Longitude { get; set; }

        [DataAttribute("elevation")]
        public decimal? Elevation { get; set; }

        public decimal CalculateDistance(GeographicPoint to)
        {
            return CalculateDistance(this, to);
        }

        public decimal CalculateDistance(GeographicPoint to, GeographicUnit unit)
        {
            return CalculateDistance(this, to, unit);
        }

        public static decimal CalculateDistance(GeographicPoint from, GeographicPoint to)
        {
            return CalculateDistance(from, to, GeographicUnit.Miles);
        }

        public static decimal CalculateDistance(GeographicPoint from, GeographicPoint to, GeographicUnit unit)
        {
            double lat1 = (double)from.Latitude, lon1 = (double)from.Longitude;
            double lat2 = (double)to.Latitude, lon2 = (double)  to.Longitude;

            // Any unit other than Kilometers uses the miles radius, and elevation is ignored.
            // Min(1, ...) stops rounding from pushing Asin outside its domain. Example, (0,0) to
            // (0,1): sin(0.008727)^2 ≈ 7.6e-5, its root is 0.008727, Asin times 2 ≈ 0.017453, and
            // times 3956 ≈ 69.04 miles.
            return (decimal)((unit == GeographicUnit.Kilometers ? EarthRadiusInKilometers : EarthRadiusInMiles) * 2 * Math.Asin(Math.Min(1, Math.Sqrt(Math.Pow(Math.Sin((DiffRadian(lat1, lat2)) / 2.0), 2.0) + Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) * Math.Pow(Math.Sin((DiffRadian(lon1, lon2)) / 2.0), 2.0)))));
        }

        /// <summary>
        /// Returns val2 minus val1 in radians. The sign does not matter, because the caller squares
        /// the sine.
        /// </summary>
        private static double DiffRadian(double val1, double val2)
        {
            return ToRadian(val2) - ToRadian(val1);
        }

        private static double ToRadian(double val)
        {
            return val * (Math.PI / 180.0);
        }

        public virtual GeographicPoint Copy()
        {
            GeographicPoint destination = new GeographicPoint();
            CopyTo(destination);
            return destination;
        }

        public virtual void CopyTo(GeographicPoint destination)
        {
            destination.Latitude = Latitude;
            destination.Longitude = Longitude;
            destination.Elevation = Elevation;
        }
    }
}
