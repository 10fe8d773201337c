/*
 * A three-way choice: opting out is -1, undecided is 0 and is therefore the default, and opting in
 * is 1.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Enrollment
{
	[DataContract(Name="OptInDecision", Namespace="urn:bank:online:enrollment")]
    public enum OptInDecision
    {
		[EnumMember]
        OptOut = -1, 
		
		[EnumMember]
		Undecided = 0, 
		
		[EnumMember]
		OptIn = 1,
    }
}
