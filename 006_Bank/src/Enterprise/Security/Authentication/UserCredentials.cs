namespace Enterprise.Security.Authentication
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    /// <summary>
    /// A collection of security claims or principal.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Although this type has similarity with <see cref="System.Security.Principal.GenericPrincipal"/>,
    /// there are some important differences.  The <c>UserCredentials</c> does not descend from
    /// <see cref="System.Security.Principal.IPrincipal"/> or from <see cref="System.Security.Principal.IIdentity"/>.
    /// It also does not hold "roles," but supports a dictionary of additional parameters.
    /// </para>
    /// </remarks>
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "UserCredentials")]
    [DataRoot("credentials")]
    public class UserCredentials
    {
        /// <summary>
        /// Parameters is created here because its setter is private; callers fill the existing
        /// dictionary and never replace it, so it is never null on a new instance.
        /// </summary>
        public UserCredentials()
        {
            Parameters = new ParametersDictionary();
            return;
        }


        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        [DataMember]
        [DataAttribute("principal")]
        public string PrincipalName { get; set; }


        /// <summary>
        /// Gets or sets the password for the principal.
        /// </summary>
        [DataMember]
        [DataAttribute("password")]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string Password { get; set; }


        /// <summary>
        /// Optional qualifier for the principal name; null when the principal needs no domain.
        /// </summary>
        [DataMember]
        [DataAttribute("domain")]
        public string Domain { get; set; }


        /// <summary>
        /// Read-only from outside; deserialization sets it through the private setter.
        /// </summary>
        [DataMember]
        [DataProperty("parameters")]
        public ParametersDictionary Parameters { get; private set; }
    }
}
