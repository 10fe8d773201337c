/*
 * A location type with a name attribute and its display text.
 */
using Enterprise.Serialization;
using _Data = System.Runtime.Serialization;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationType", Namespace = "http://schemas.sample-bank.example/bank/online/org"),DataRoot("locationType")]
	public partial class LocationType
	{
		[_Data.DataMember, DataAttribute("name", DataSet = DataSetType.All)]
		public string Name { get; set; }

		[_Data.DataMember, DataText]
		public string DisplayAs { get; set; }

		/// <summary>
		/// Builds a new instance on every read, with both fields "Unknown". Changing one result
		/// never affects the next, and two results are different references.
		/// </summary>
		public static LocationType Unknown { get { return new LocationType { Name = "Unknown", DisplayAs = "Unknown" }; } }

	}
}
