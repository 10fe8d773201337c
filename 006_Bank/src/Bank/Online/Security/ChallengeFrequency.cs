/*
 * Challenge frequency options for data contracts. Default is 0, the value an unset field holds.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.Security
{
	[DataContract(Name="ChallengeFrequency", Namespace="urn:bank:online:security")]
    public enum ChallengeFrequency
    {
		[EnumMember]
		Default,

		[EnumMember]
		Track,

		[EnumMember]
		Always,

		[EnumMember]
        DoNotTrack,
    }
}
