/*
 * A user's deposit profile: a nullable terms-accepted time, a nonce and protected-system details.
 * Only the assembly or subclasses can set them, and only the assembly can set SystemProtection.
 */
using Bank.Online.Security;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("profile")]
    public class DepositProfile
    {
        [DataProperty("terms_accepted")]
        public DateTime? TermsAccepted { get; protected internal set; }

        [DataProperty("nonce")]
        public String Nonce { get; protected internal set; }

        [DataProperty("protected_system")]
        public ProtectedSystemInformation SystemProtection { get; internal set; }
    }
}
