/*
 * Tells whether a user is eligible for debit card management, with a nonce and protected-system
 * details. Only the assembly or subclasses can set these values, and only the assembly can set
 * SystemProtection.
 */
using Bank.Online.Security;
using Enterprise.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("profile")]
    public class DebitCardManagementProfile
    {
        [DataProperty("nonce", DataSetType.Key)]
        public string Nonce { get; protected internal set; }

        [DataAttribute("is_eligible", DataSetType.Key)]
        public bool IsEligible { get; protected internal set; }

        [DataProperty("protected_system", DataSetType.Key)]
        public ProtectedSystemInformation SystemProtection { get; internal set; }
    }
}
