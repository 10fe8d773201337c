/*
 * An Ack response carrying one Location, with an implicit conversion so a Location can be returned
 * where a LocationResponse is expected.
 */
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
namespace Bank.Online.Org
{
	[_Data.DataContract(Name = "LocationResponse", Namespace = "http://schemas.sample-bank.example/bank/online/org"), DataRoot("response")]
	public partial class LocationResponse : Ack
	{
		[_Data.DataMember, DataProperty("location", DataSet = DataSetType.All)]
		public Location Location
		{ get; set; }

		/// <summary>
		/// A null Location becomes the result of Responses.NotFound rather than a response with an
		/// empty Location.
		/// </summary>
		public static implicit operator LocationResponse(Location right)
		{
			if (right == null)
				return Enterprise.ServiceModel.Responses.NotFound<LocationResponse>(null);

			return new LocationResponse
			{
				Location = right
			};
		}
	}
}
