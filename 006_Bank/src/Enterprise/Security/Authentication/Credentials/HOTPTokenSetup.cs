/*
 * A setup acknowledgement carrying a principal, a token and a signature. Its expiry is stored as
 * an absolute UTC time but exposed as the number of seconds remaining. Setting ExpiresIn fixes the
 * deadline at the moment of the set, and later reads return smaller numbers as time passes.
 */
namespace Enterprise.Security.Authentication.Credentials
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("hotp_token_setup")]
    [DataContract(Namespace = "http://schemas.sytador.example/bank/online/security/credentials", Name = "HOTPTokenSetup")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public class HOTPTokenSetup :
        Enterprise.ServiceModel.Ack
    {
        /// <summary>
        /// Null means no expiry is known.
        /// </summary>
        private DateTime? _expires;


        [DataMember]
        [DataAttribute("principal")]
        public string PrincipalName { get; set; }


        [DataMember]
        [DataAttribute("token")]
        public string Token { get; set; }


        [DataMember]
        [DataAttribute("signature")]
        public string Signature { get; set; }


        [DataMember]
        [DataAttribute("expires_in")]
        public long? ExpiresIn
        {
            get
            {
                if (!_expires.HasValue)
                {
                    return null;
                }
                // A deadline that has passed reads as 0, never as a negative number.
                if (_expires.Value <= DateTime.UtcNow)
                {
                    return 0L;
                }
                // Fractional seconds are cut off, so a deadline 90.7 seconds away reads as 90.
                return (long)(_expires.Value - DateTime.UtcNow).TotalSeconds;
            }

            set
            {
                if (value.HasValue)
                {
                    // For example, setting 300 at 12:00:00 UTC stores 12:05:00, and a read at
                    // 12:01:00 returns 240. A negative value stores a past deadline, which reads
                    // back as 0.
                    _expires = DateTime.UtcNow.AddSeconds(value.Value);
                    return;
                }
                _expires = null;
            }
        }
    }
}
