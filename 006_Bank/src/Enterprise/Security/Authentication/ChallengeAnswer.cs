using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication
{
	/// <summary>
	/// A stream element representing and answer to a challenge.
	/// </summary>
    [DataRoot("answer")]
    [DataContract(Name="ChallengeAnswer", Namespace="urn:enterprise:security:authentication")]
	[KnownType("GetKnownTypes")]
	public abstract class ChallengeAnswer
	{
		/// <summary>
		/// The identifier for the challenge.
		/// </summary>
        [DataMember]
        [DataAttribute("id", DataSetType.Optional)]
        public int Id
		{
			// Must equal the Id of the Challenge being answered.
			get;
			set;
		}

		/// <summary>
		/// Gets the concrete know types of this abstract class.
		/// </summary>
		public static IEnumerable<Type> GetKnownTypes()
		{
			// Concrete answer types come from SerializationMap, as for Challenge.
			return SerializationMap.GetKnownTypes(typeof(ChallengeAnswer));
		}
	}
}
