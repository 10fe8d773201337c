/*
 * Bundles a location point, a viewport rectangle and a list of bounding points into one
 * serializable shape. The three are independent references that may each be null, and nothing
 * checks that they agree with one another.
 */
namespace Enterprise.Geography
{
	using System.Runtime.Serialization;
	using Enterprise.Serialization;

	[DataRoot("geometry")]
	[DataContract(Name = "GeographicGeometry", Namespace = "urn:enterprise:geography")]
	public class GeographicGeometry
	{
		[DataMember]
		[DataProperty("location", DataSetType.Content, DataSetType.Inherit)]
		public GeographicPoint Location
		{
			get;
			set;
		}

		[DataMember]
		[DataProperty("viewport", DataSetType.Content, DataSetType.Inherit)]
		public GeographicViewPort ViewPort
		{
			get;
			set;
		}

		[DataMember]
		[DataProperty("bounds", DataSetType.Content, DataSetType.Inherit)]
		public GeographicBoundsCollection Bounds
		{
			get;
			set;
		}
	}
}
