/*
 * A free-form Challenge subtype, serialized under "open". It pairs a content type attribute with a
 * string-to-string content map and instruction text.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("open")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "OpenChallenge")]
    public class OpenChallenge : Challenge
    {
        [DataMember]
        [DataAttribute("type")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string ContentType { get; set; }


        /// <summary>
        /// This class never creates Content, so it stays null until assigned. Because it is a
        /// Dictionary, its keys must be unique and non-null.
        /// </summary>
        [DataMember]
        [DataProperty("content")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public Dictionary<string, string> Content { get; set; }


        [DataMember]
        [DataProperty("instructions")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Instructions { get; set; }
    }
}
