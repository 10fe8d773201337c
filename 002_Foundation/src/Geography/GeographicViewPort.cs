/*
 * Models a latitude/longitude box by its four edges. It can test whether a point lies inside and
 * build a box reaching a given distance from a centre point. Longitude edges may wrap across ±180,
 * leaving East less than West. Contains reads that layout as the two outer slices of the map.
 */
using Foundation.Serialization;
using System;

namespace Foundation.Geography
{
    [DataObject("viewport")]
    public class GeographicViewPort
    {
        /// <summary>
        /// Approximate length of one degree of latitude. GetViewPort divides a distance by it to
        /// get a span in degrees.
        /// </summary>
        public static readonly decimal LengthOfLatitudeDegreeInMiles = 69.172m;
        public static readonly decimal LengthOfLatitudeDegreeInKilometers = 111.325m;

        [DataAttribute("north")]
        public decimal North { get; set; }

        [DataAttribute("south")]
        public decimal South { get; set; }

        [DataAttribute("east")]
        public decimal East { get; set; }

        [DataAttribute("west")]
        public decimal West { get; set; }

        public bool Contains(GeographicPoint point)
        {
            if (point == null)
            {
                return false;
            }

            // Edges are inclusive, so a point exactly on a border counts as inside.
            if (point.Latitude <= North && point.Latitude >= South)
            {
                if (East > West)
                {
                    return (point.Longitude <= East && point.Longitude >= West);
                }

                // Wrapped box, for example West 170 and East -170. Longitude 175 passes the second
                // test and -175 passes the first.
                return (point.Longitude <= East || point.Longitude >= West);
            }

            return false;
        }

        public static GeographicViewPort GetViewPort(GeographicPoint point, GeographicDistance distance)
        {
            // point itself is not checked and must not be null.
            if (distance == null || distance.Value < 0)
            {
               throw new ArgumentException("distance");
            }

            decimal lengthOfLatitudeDegree = distance.Unit == GeographicUnit.Kilometers ? LengthOfLatitudeDegreeInKilometers : LengthOfLatitudeDegreeInMiles;
            // A degree of longitude shrinks with cos(latitude). At latitude 40 with 69.172 miles:
            // latDiff is 1 and a longitude degree is about 52.99 miles, so lonDiff is about 1.305.
            // The result is North 41, South 39, East ≈1.305, West ≈-1.305.
            decimal lengthOfLongitudeDegree = (decimal)Math.Cos((double)point.Latitude * (Math.PI / 180.0)) * lengthOfLatitudeDegree;
            decimal latDiff = (distance.Value / lengthOfLatitudeDegree);
            // A length of zero or less gives no finite span, so the box takes every longitude.
            decimal lonDiff = lengthOfLongitudeDegree > 0 ? (distance.Value / lengthOfLongitudeDegree) : 180M;
            
            GeographicViewPort result = new GeographicViewPort
            {
                North = point.Latitude + latDiff,
                South = point.Latitude - latDiff,
            };

            // Latitude is clamped at the poles, not wrapped.
            if (result.North > 90)
            {
                result.North = 90;
            }

            if (result.South < -90)
            {
                result.South = -90;
            }

            if (lonDiff >= 180)
            {
                result.East = 180;
                result.West = -180;
            }
            else
            {
                result.East = point.Longitude + lonDiff;
                result.West = point.Longitude - lonDiff;

                if (result.East > 180)
                {
                    // Wraps past +180 by subtracting 360, so 185 becomes -175.
                    result.East = -(180 - (result.East - 180));
                }

                if (result.West < -180)
                {
                    // Mirror of the east wrap: -185 becomes 175. This produces the East < West
                    // layout that Contains handles.
                    result.West = 180 - Math.Abs(result.West + 180);
                }
            }

            return result;
        }

        public virtual GeographicViewPort Copy()
        {
            GeographicViewPort instance = new GeographicViewPort();
            CopyTo(instance);

            return instance;
        }

        public virtual void CopyTo(GeographicViewPort destination)
        {
            destination.North = North;
            destination.South = South;
            destination.East = East;
            destination.West = West;
        }
    }
}
