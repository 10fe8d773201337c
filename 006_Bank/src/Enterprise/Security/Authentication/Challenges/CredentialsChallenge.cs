/*
 * A Challenge subtype, serialized under "credentials", that asks for a credential of a given type.
 * It carries the text, timing and choice data needed to present that request. It repeats the
 * nested options tree and min/max bounds of ChallengeOption. Several fields are nullable so that a
 * missing value stays distinct from false or zero.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("credentials")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "CredentialsChallenge")]
    public class CredentialsChallenge : Challenge
    {
        [DataMember]
        [DataProperty("reference")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Reference { get; set; }


        [DataMember]
        [DataProperty("type")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Type { get; set; }


        /// <summary>
        /// Null means the setup flag was not given at all, which is different from false.
        /// </summary>
        [DataMember]
        [DataProperty("setup")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public bool? ForSetup { get; set; }


        [DataMember]
        [DataAttribute("subject")]
        public string Subject { get; set; }


        [DataMember]
        [DataProperty("explanation")]
        public string Explanation { get; set; }


        [DataMember]
        [DataAttribute("issued")]
        public System.DateTime? Issued { get; set; }


        /// <summary>
        /// Sent is a plain bool that defaults to false, so unlike ForSetup it cannot show that no
        /// value was given.
        /// </summary>
        [DataMember]
        [DataProperty("sent")]
        public bool Sent { get; set; }


        [DataMember]
        [DataProperty("message")]
        public string Message { get; set; }


        /// <summary>
        /// ExpiresIn is a stored number and is not recomputed from Issued. Nothing here keeps the
        /// two consistent.
        /// </summary>
        [DataMember]
        [DataProperty("expires_in")]
        public long? ExpiresIn { get; set; }


        [DataMember]
        [DataProperty("options")]
        public ChallengeOptionCollection Options { get; set; }


        [DataMember]
        [DataProperty("min_options")]
        public int? MinimumOptions { get; set; }


        [DataMember]
        [DataProperty("max_options")]
        public int? MaximumOptions { get; set; }
    }
}
