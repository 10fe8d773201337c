/*
 * A latitude and longitude rectangle in degrees. Contains tests whether a point lies inside it,
 * and GetViewPort builds a box reaching a given distance around a point. When East is not greater
 * than West, Contains treats the box as crossing the ±180 meridian. GetViewPort wraps an edge past
 * ±180 onto the other side so that such a box results.
 */
namespace Enterprise.Geography
{
	using System;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("viewport")]
	[DataContract(Name = "GeographicViewPort", Namespace = "urn:enterprise:geography")]
	public class GeographicViewPort
	{
		/// <summary>
		/// Approximate length of one degree of latitude. GetViewPort divides the distance by it to
		/// get degrees north and south, and scales it by cos(latitude) for degrees east and west.
		/// </summary>
		public const Decimal LengthOfLatitudeDegreeInMiles = 69.172M;
		public const Decimal LengthOfLatitudeDegreeInKilometers = 111.325M;

		[DataMember]
		[DataAttribute("north", DataSetType.Content)]
		public Decimal North
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("south", DataSetType.Content)]
		public Decimal South
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("east", DataSetType.Content)]
		public Decimal East
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("west", DataSetType.Content)]
		public Decimal West
		{
			get;
			set;
		}

		public Boolean Contains(GeographicPoint point)
		{
			if(point == null)
			{
				return false;
			}

			// Edges count as inside. When East ≤ West the wrapped test applies. With East -170 and
			// West 170, longitude 175 is inside and 0 is not. If East equals West, every longitude
			// passes.
			return point.Latitude <= this.North && point.Latitude >= this.South && (this.East > this.West ? (point.Longitude <= this.East && point.Longitude >= this.West) : (point.Longitude <= this.East || point.Longitude >= this.West));
		}

		/// <summary>
		/// A null or negative distance throws ArgumentException. A null point throws
		/// NullReferenceException on the next lines.
		/// </summary>
		public static GeographicViewPort GetViewPort(GeographicPoint point, GeographicDistance distance)
		{
			if(distance == null || distance.Value < 0M)
			{
				throw new ArgumentException("distance");
			}

			var    latDegree   =   distance.Unit == GeographicUnit.Kilometers ? GeographicViewPort.LengthOfLatitudeDegreeInKilometers : GeographicViewPort.LengthOfLatitudeDegreeInMiles;
			// A longitude degree shrinks with cos(latitude). If this is zero or negative, lngDelta
			// becomes 180 below and the box spans all longitudes.
			var    lngDegree   =   (Decimal)Math.Cos((Double)point.Latitude * Math.PI / 180D) * (Decimal)latDegree;
			var    latDelta    =   distance.Value / latDegree;
            // Example in miles: a point at (40, -75) and a distance of 69.172 give latDelta 1 and
            // lngDegree ≈ 52.99, so lngDelta ≈ 1.305. The box is North 41, South 39, East ≈
            // -73.695 and West ≈ -76.305.
            var    lngDelta    =   lngDegree > 0M ? (distance.Value / lngDegree) : (180M);
			var    result      =   new GeographicViewPort();

			result.North = point.Latitude + latDelta;
			result.South = point.Latitude - latDelta;

            // Latitude is clamped at the poles rather than wrapped.
            if(result.North > 90M)
			{
				result.North = 90M;
			}

            if(result.South < -90M)
			{
				result.South = -90M;
			}

			// A half-width of 180° or more already covers the globe, so the full range is used and
			// no wrap is needed.
			if(lngDelta >= 180M)
			{
				result.East = 180M;
				result.West = -180M;
			}
			else
			{
				result.East = point.Longitude + lngDelta;
                // Wraps past the antimeridian. Longitude 179 plus 2 gives 181, which becomes -179.
                // East then falls below West, which Contains reads as a crossing box.
                if(result.East > 180)
				{
					result.East = -(180 - (result.East - 180));
				}

				result.West = point.Longitude - lngDelta;
                // Mirror case: -179 minus 2 gives -181, which becomes 179.
                if(result.West < -180)
				{
					result.West = 180 - Math.Abs(result.West + 180);
				}
			}

			return result;
		}
	}
}
