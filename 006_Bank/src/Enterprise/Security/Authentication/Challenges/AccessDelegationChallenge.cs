/*
 * A Challenge subtype, serialized under "access_delegation", with four string fields that describe
 * an outside provider and the permission asked of it. It adds no behavior to the base type.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("access_delegation")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "AccessDelegationChallenge")]
    public class AccessDelegationChallenge : Challenge
    {
        [DataMember]
        [DataProperty("provider_name")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string ProviderName { get; set; }


        /// <summary>
        /// ProviderUri is a plain string, so nothing here checks that it is a well-formed address.
        /// </summary>
        [DataMember]
        [DataProperty("provider_uri")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string ProviderUri { get; set; }


        [DataMember]
        [DataProperty("provider_summary")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string ProviderSummary { get; set; }


        /// <summary>
        /// PermissionRequested is free text, and its values mean only what the reading code makes
        /// of them.
        /// </summary>
        [DataMember]
        [DataProperty("permission_requested")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string PermissionRequested { get; set; }
    }
}
