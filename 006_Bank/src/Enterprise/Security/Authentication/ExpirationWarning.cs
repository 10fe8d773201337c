/*
 * An authentication message about an upcoming expiry, naming what expires and when. The
 * constructor sets its severity to warning.
 */
namespace Enterprise.Security.Authentication
{
    using System;
    using System.Runtime.Serialization;
    using Serialization;


    /// <summary>
    /// An authentication message relating to password expiration.
    /// </summary>
    [DataRoot("expriation")]
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "ExpirationWarning")]
    public class ExpirationWarning : AuthenticationMessage
    {
        public ExpirationWarning()
        {
            // DataContractSerializer does not run constructors, so a deserialized instance takes
            // its Severity from the incoming data, not from this default.
            Severity = MessageSeverity.Warning;
            return;
        }


        [DataMember]
        [DataAttribute("target")]
        public Enterprise.Enum<ExpirationTarget> Target { get; set; }


        [DataMember]
        [DataAttribute("expiration")]
        public DateTime Expiration { get; set; }
    }
}
