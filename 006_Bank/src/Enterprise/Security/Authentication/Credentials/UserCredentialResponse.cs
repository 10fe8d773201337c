/*
 * An acknowledgement that carries a single credential. An implicit conversion lets a
 * UserCredential be used wherever this response is expected.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredentialResponse")]
    [DataRoot("response")]
    public class UserCredentialResponse :
        Enterprise.ServiceModel.Ack
    {
        public UserCredentialResponse()
        {
            return;
        }


        [DataMember]
        [DataProperty("credentials")]
        public UserCredential Credentials { get; set; }


        /// <summary>
        /// The conversion stores the given credential reference directly. A null credential gives a
        /// response whose Credentials is null, not a null response.
        /// </summary>
        public static implicit operator UserCredentialResponse(
            UserCredential right)
        {
            return new UserCredentialResponse { Credentials = right };
        }
    }
}
