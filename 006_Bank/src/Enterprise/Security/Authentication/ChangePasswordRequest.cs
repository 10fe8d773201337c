namespace Enterprise.Security.Authentication
{
    using System.Runtime.Serialization;
    using Serialization;


    /// <summary>
    /// A user's request to change the password.
    /// </summary>
    [DataRoot("changePassword")]
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "ChangePasswordRequest")]
    public class ChangePasswordRequest : AuthenticationRequest
    {
        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        [DataMember]
        [DataProperty("new_password")]
        public string NewPassword { get; set; }
    }
}
