/*
 * A search-result acknowledgement that holds a collection of credentials. A single credential can
 * convert directly into a response.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredentialSearchResponse")]
    [DataRoot("response")]
    public class UserCredentialSearchResponse :
        Enterprise.ServiceModel.Ack
    {
        public UserCredentialSearchResponse()
        {
            return;
        }


        [DataMember]
        [DataProperty("credentials")]
        public UserCredentialCollection Credentials { get; set; }


        /// <summary>
        /// Two implicit conversions run here. First, UserCredentialCollection's operator turns the
        /// credential into a one-item list, and then that list fills Credentials. A null credential
        /// therefore gives a list with one null entry, not an empty result.
        /// </summary>
        public static implicit operator UserCredentialSearchResponse(
            UserCredential right)
        {
            return new UserCredentialSearchResponse { Credentials = right };
        }
    }
}
