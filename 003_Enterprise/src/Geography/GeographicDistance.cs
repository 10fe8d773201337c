/*
 * A decimal amount paired with a GeographicUnit. The amount is serialized as element text and the
 * unit as an attribute. GeographicViewPort.GetViewPort reads both values.
 */
namespace Enterprise.Geography
{
	using System;
	using System.Runtime.Serialization;

	using Enterprise.Serialization;

	[DataRoot("distance")]
	[DataContract(Name = "GeographicDistance", Namespace = "urn:enterprise:geography")]
	public class GeographicDistance
	{
		public GeographicDistance()
		{
			return;
		}

		public GeographicDistance(Decimal distance, GeographicUnit unit)
		{
			this.Value = distance;
			this.Unit = unit;

			return;
		}

		[DataMember]
		[DataText("value", DataSetType.Content)]
		public Decimal Value
		{
			get;
			set;
		}

		[DataMember]
		[DataAttribute("unit", DataSetType.Content)]
		public Enum<GeographicUnit> Unit
		{
			get;
			set;
		}

		/// <summary>
		/// The value is rounded to two places with the current culture's decimal separator, so
		/// 3.456 prints as "3.46" before the unit text.
		/// </summary>
		public override String ToString()
		{
			return String.Format("{0:0.00} {1}", this.Value, this.Unit);
		}
	}
}
