/*
 * A request that names one credential to delete by id, serialized as a "request" element with an
 * "id" attribute. Nothing here rejects a null or empty id.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredentialDeleteRequest")]
    [DataRoot("request")]
    public class UserCredentialDeleteRequest
    {
        [DataMember]
        [DataAttribute("id")]
        public string Id { get; set; }
    }
}
