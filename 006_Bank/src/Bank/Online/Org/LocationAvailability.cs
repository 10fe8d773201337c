using System.Runtime.Serialization;

namespace Bank.Online.Org
{
	/// <summary>
	/// Open is 0 and is the default.
	/// </summary>
	[DataContract(Name="LocationAvailability", Namespace="http://schemas.sytador.com/bank/online/org")]
    public enum LocationAvailability
    {
		[EnumMember]
    	Open, 
		
		[EnumMember]
		Closed,

		/// <summary>
		/// Unavailable is Closed; AlwaysOpen is 2 (open around the clock).
		/// </summary>
		[EnumMember]
		Unavailable = Closed,

		[EnumMember]
		AlwaysOpen,
    }
}
