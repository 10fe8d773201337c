/*
 * Carries the fields of a request to create a credential: type, subject, verification value,
 * method, key, key code and an acceptance flag. All are written as attributes of a "request"
 * element.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredentialCreation")]
    [DataRoot("request")]
    public class UserCredentialCreation
    {
        [DataMember]
        [DataAttribute("type")]
        public string Type { get; set; }


        [DataMember]
        [DataAttribute("subject")]
        public string Subject { get; set; }


        [DataMember]
        [DataAttribute("verify")]
        public string Verify { get; set; }


        [DataMember]
        [DataAttribute("method")]
        public string Method { get; set; }


        /// <summary>
        /// Key and KeyCode are separate strings, and this class does not relate them or check them
        /// against each other.
        /// </summary>
        [DataMember]
        [DataAttribute("key")]
        public string Key { get; set; }


        [DataMember]
        [DataAttribute("key_code")]
        public string KeyCode { get; set; }


        /// <summary>
        /// Accepted is nullable, so a missing answer stays distinct from an explicit false.
        /// </summary>
        [DataMember]
        [DataAttribute("accept")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public bool? Accepted { get; set; }
    }
}
