using Enterprise.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security.Authentication
{
	/// <summary>
	/// A form element.
	/// </summary>
    [DataContract(Name="Challenge", Namespace="urn:enterprise:security:authentication")]
	[KnownType("GetKnownTypes")]
	public abstract class Challenge
	{
		/// <summary>
		/// Identifier of the challenge.
		/// </summary>
        [DataMember]
        [DataAttribute("id", DataSetType.Optional)]
        public int Id
		{
			// Answers refer back to a challenge through this Id.
			get;
			set;
		}

		/// <summary>
		/// Is the answer required?
		/// </summary>
        [DataMember]
        [DataAttribute("required", DataSetType.Optional)]
        public bool IsRequired
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the concrete know types of this abstract class.
		/// </summary>
		public static IEnumerable<Type> GetKnownTypes()
		{
			// Concrete subclasses are resolved through SerializationMap when the contract is
			// deserialized. A subclass it does not know cannot be deserialized.
			return SerializationMap.GetKnownTypes(typeof(Challenge));
		}
	}
}
