/*
 * A List of GeographicPoint serialized as a collection contract, used as
 * GeographicGeometry.Bounds. Its three constructors pass straight to the matching List
 * constructors and add nothing.
 */
namespace Enterprise.Geography
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Enterprise.Serialization;

	[DataRoot("bounds")]
	[CollectionDataContract(Name = "GeographicBoundsCollection", Namespace = "urn:enterprise:geography")]
	public class GeographicBoundsCollection : List<GeographicPoint>
	{
		public GeographicBoundsCollection()
		{
			return;
		}
		
		public GeographicBoundsCollection(Int32 capacity) : base(capacity)
		{
			return;
		}
        
		public GeographicBoundsCollection(IEnumerable<GeographicPoint> collection) : base(collection)
		{
			return;
		}
	}
}
