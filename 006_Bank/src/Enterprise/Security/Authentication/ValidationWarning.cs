/*
 * An authentication message about a validation problem, created with warning severity and naming
 * its target as free text.
 */
namespace Enterprise.Security.Authentication
{
    using System.Runtime.Serialization;
    using Serialization;


    /// <summary>
    /// An authentication message relating to validation.
    /// </summary>
    [DataRoot("validation")]
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "ValidationWarning")]
    public class ValidationWarning : AuthenticationMessage
    {
        public ValidationWarning()
        {
            Severity = MessageSeverity.Warning;
            return;
        }


        /// <summary>
        /// Target is a plain string, unlike ExpirationWarning's typed Target, so any value is
        /// accepted.
        /// </summary>
        [DataMember]
        [DataAttribute("target")]
        public string Target { get; set; }
    }
}
