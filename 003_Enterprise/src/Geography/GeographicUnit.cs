/*
 * Data-contract enum naming a distance unit: Miles (0) or Kilometers (1).
 */
using System.Runtime.Serialization;

namespace Enterprise.Geography
{
	[DataContract(Name = "GeographicUnit", Namespace = "urn:enterprise:geography")]
	public enum GeographicUnit
	{
		[EnumMember]
		Miles = 0,

		[EnumMember]
		Kilometers = 1
	}
}
