/*
 * Describes one contact endpoint for a challenge: an id, a typed kind and an address. A bare
 * string can convert into one.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("contact")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "ChallengeContactMechanism")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class ChallengeContactMechanism
    {
        [DataMember]
        [DataAttribute("id")]
        public string Id { get; set; }


        [DataMember]
        [DataAttribute("type")]
        public Enterprise.Enum<ChallengeContactType> Type { get; set; }


        [DataMember]
        [DataText("address")]
        public string Address { get; set; }


        /// <summary>
        /// The conversion sets only Id, so Type keeps its default and Address stays null. A null
        /// string gives a mechanism whose Id is null, not a null object.
        /// </summary>
        public static implicit operator ChallengeContactMechanism(
            string right)
        {
            return new ChallengeContactMechanism { Id = right };
        }
    }
}
