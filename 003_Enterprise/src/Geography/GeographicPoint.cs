/*
 * A latitude and longitude in degrees with an optional elevation, plus great-circle distance by
 * the haversine formula. Every CalculateDistance overload funnels into the static three-argument
 * one, and overloads without a unit use miles. Elevation plays no part in distance.
 */
namespace Enterprise.Geography
{
	using System;
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("point")]
	[DataContract(Name = "GeographicPoint", Namespace = "urn:enterprise:geography")]
	public class GeographicPoint
	{
		// @ref http://en.wikipedia.org/wiki/Haversine_formula
		public const Double EarthRadiusInMiles = 3956D;
		/// <summary>
		/// CalculateDistance uses the kilometre radius only when the unit is Kilometers. Every
		/// other unit gets the mile radius.
		/// </summary>
		public const Double EarthRadiusInKilometers = 6367D;

		public GeographicPoint()
		{
			return;
		}
		
		public GeographicPoint(Decimal latitude, Decimal longitude)
		{
			this.Latitude   = latitude;
			this.Longitude  = longitude;

			return;
		}

		[DataMember]
		[DataAttribute("lat", DataSetType.Content)]
		public Decimal Latitude
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("long", DataSetType.Content)]
		public Decimal Longitude
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("elevation", DataSetType.Content)]
		public Decimal? Elevation
		{
			get;
			set;
		}

		public Decimal CalculateDistance(GeographicPoint to)
		{
			return CalculateDistance(this, to, GeographicUnit.Miles);
		}

		public Decimal CalculateDistance(GeographicPoint to, GeographicUnit unit)
		{
			return CalculateDistance(this, to, unit);
		}

		public static Decimal CalculateDistance(GeographicPoint from, GeographicPoint to)
		{
			return CalculateDistance(from, to, GeographicUnit.Miles);
		}

		/// <summary>
		/// The decimals are converted to Double for the trigonometry and the result is converted
		/// back. Math.Min clamps the square root to 1 so rounding cannot push Asin out of range and
		/// give NaN. Example: (0,0) to (0,1) gives sin²(0.0087266) ≈ 7.615e-5, whose root is about
		/// 0.0087266. Asin of that doubled is 0.017453, and times 3956 that is about 69.04 miles. A
		/// null point throws NullReferenceException.
		/// </summary>
		public static Decimal CalculateDistance(GeographicPoint from, GeographicPoint to, GeographicUnit unit)
		{
			var lat1 = (Double)from.Latitude;
			var lon1 = (Double)from.Longitude;
			var lat2 = (Double)to.Latitude;
			var lon2 = (Double)to.Longitude;

			return (Decimal)((unit == GeographicUnit.Kilometers ? GeographicPoint.EarthRadiusInKilometers : GeographicPoint.EarthRadiusInMiles) * 2D * Math.Asin(Math.Min(1D, Math.Sqrt((Math.Pow(Math.Sin((GeographicPoint.DiffRadian(lat1, lat2)) / 2.0), 2.0) + Math.Cos(GeographicPoint.ToRadian(lat1)) * Math.Cos(GeographicPoint.ToRadian(lat2)) * Math.Pow(Math.Sin((GeographicPoint.DiffRadian(lon1, lon2)) / 2.0), 2.0))))));
		}

		/// <summary>
		/// The difference is signed, but the caller squares its sine, so the order of the two
		/// arguments does not change the distance.
		/// </summary>
		private static Double DiffRadian(Double val1, Double val2)
		{
			return GeographicPoint.ToRadian(val2) - GeographicPoint.ToRadian(val1);
		}

		/// <summary>
		/// Degrees to radians, so 180 gives π.
		/// </summary>
		private static Double ToRadian(Double val)
		{
			return (Math.PI / 180D) * val;
		}
	}
}
