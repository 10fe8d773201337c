/*
 * Carries the challenge-strength answer as an Ack subtype under the response root, adding
 * frequency and strength values that, unlike the request's, are not nullable.
 */
using System.Runtime.Serialization;
using Enterprise.Security;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Security
{
	[DataRoot("response")]
	[DataContract(Name="ChallengeStrengthResponse", Namespace="urn:bank:online:security")]
	public class ChallengeStrengthResponse : Ack
	{
		/// <summary>
		/// Not nullable, so a value never assigned reads as the enum's default.
		/// </summary>
		[DataProperty("frequency", DataSetType.Message, DataSetType.None)]
		[DataMember]
		public ChallengeFrequency Frequency
		{
			get;
			set;
		}

		[DataProperty("strength", DataSetType.Message, DataSetType.None)]
		[DataMember]
		public ChallengeStrength Strength
		{
			get;
			set;
		}
	}
}
