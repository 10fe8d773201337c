/*
 * A Challenge subtype, serialized under "otp". It records whether a code was issued and by which
 * method, which contact types the customer may supply, and the known contact endpoints.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("otp")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "OneTimePasswordChallenge")]
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    public class OneTimePasswordChallenge : Challenge
    {
        /// <summary>
        /// Only ContactMechanisms is created here. AllowCustomContactTypes stays null until set, so
        /// code that reads it must check for null.
        /// </summary>
        public OneTimePasswordChallenge()
        {
            ContactMechanisms = new List<ChallengeContactMechanism>();
            return;
        }


        [DataMember]
        [DataAttribute("issued")]
        public bool Issued { get; set; }


        [DataMember]
        [DataAttribute("method")]
        public Enterprise.Enum<ChallengeContactMethod> Method { get; set; }


        /// <summary>
        /// Each allowed type is written as a "type" entry inside the "customer_allowed" element.
        /// </summary>
        [DataMember]
        [DataProperty("customer_allowed")]
        [DataEnumeration("type")]
        public List<Enterprise.Enum<ChallengeContactType>> AllowCustomContactTypes { get; set; }


        [DataMember]
        [DataList("contact")]
        public List<ChallengeContactMechanism> ContactMechanisms { get; set; }
    }
}
