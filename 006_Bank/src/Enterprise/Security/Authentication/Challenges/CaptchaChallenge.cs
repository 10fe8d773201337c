/*
 * A Challenge subtype, serialized under "captcha", that holds a public key, an address and an HTML
 * fragment as plain strings, with no logic of its own.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("captcha")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "CaptchaChallenge")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public class CaptchaChallenge : Challenge
    {
        [DataMember]
        [DataProperty("public_key")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string PublicKey { get; set; }


        [DataMember]
        [DataProperty("uri")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Uri { get; set; }


        /// <summary>
        /// Html is stored exactly as given, so any escaping is left to whatever renders it.
        /// </summary>
        [DataMember]
        [DataProperty("html")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Html { get; set; }
    }
}
