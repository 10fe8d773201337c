/*
 * A list of UserCredential serialized under "credentials", with the usual list constructors and an
 * implicit conversion from a single credential.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [CollectionDataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "UserCredentialCollection")]
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    [DataRoot("credentials")]
    public class UserCredentialCollection : List<UserCredential>
    {
        public UserCredentialCollection()
        {
            return;
        }


        public UserCredentialCollection(
            int capacity) : base(capacity)
        {
            return;
        }


        public UserCredentialCollection(
            IEnumerable<UserCredential> collection) : base(collection)
        {
            return;
        }


        /// <summary>
        /// The conversion always builds a one-item list with capacity 1. A null credential
        /// therefore gives a list holding one null entry, not an empty list or null.
        /// ChallengeCollection instead returns null for null input.
        /// </summary>
        public static implicit operator UserCredentialCollection(
            UserCredential right)
        {
            return new UserCredentialCollection(1) { right };
        }
    }
}
