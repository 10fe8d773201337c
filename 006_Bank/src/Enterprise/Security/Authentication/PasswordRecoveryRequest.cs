namespace Enterprise.Security.Authentication
{
    using System.Runtime.Serialization;
    using Serialization;

    /// <summary>
    /// A user's request to recover the password.
    /// </summary>
    /// <remarks>
    /// For this implementation, this is simply an alias for the
    /// <c>AuthenticationRequest</c> type.
    /// </remarks>
    [DataRoot("passwordRecovery")]
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "PasswordRecoveryRequest")]
    public class PasswordRecoveryRequest : AuthenticationRequest
    {
    }
}
