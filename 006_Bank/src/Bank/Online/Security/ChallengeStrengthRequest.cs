/*
 * Carries a challenge-strength request under the request root: a SecurityToken called Sequence
 * plus frequency and strength values, each written as a message property in the
 * urn:bank:online:security contract.
 */
using System.Runtime.Serialization;
using Enterprise.Security;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Security
{
	[DataRoot("request")]
	[DataContract(Name="ChallengeStrengthRequest", Namespace="urn:bank:online:security")]
	public class ChallengeStrengthRequest
	{
		[DataProperty("sequence", DataSetType.Message, DataSetType.None)]
		[DataMember]
		public SecurityToken Sequence
		{
			get;
			set;
		}

		/// <summary>
		/// Frequency and Strength are nullable here, unlike in ChallengeStrengthResponse, so a
		/// request may carry either, both or neither.
		/// </summary>
		[DataProperty("frequency", DataSetType.Message, DataSetType.None)]
		[DataMember]
		public ChallengeFrequency? Frequency
		{
			get;
			set;
		}

		[DataProperty("strength", DataSetType.Message, DataSetType.None)]
		[DataMember]
		public ChallengeStrength? Strength
		{
			get;
			set;
		}
	}
}
