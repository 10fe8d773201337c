/*
 * A Challenge subtype, serialized under "mutual", that holds only a resource string and a message
 * text, with no logic of its own.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    [DataRoot("mutual")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "MutualAuthenticationNotice")]
    public class MutualAuthenticationNotice : Challenge
    {
        /// <summary>
        /// Resource is a plain string, so no address format is checked here.
        /// </summary>
        [DataMember]
        [DataProperty("resource")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Resource { get; set; }


        [DataMember]
        [DataProperty("message")]
        public string Message { get; set; }
    }
}
