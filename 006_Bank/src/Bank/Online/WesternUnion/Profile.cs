/*
 * Defines a nonce-carrying response that extends Ack, an optional offset and max paging pair, and
 * a profile that reports a nonce, a missing-information flag and protected-system details.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Security;

namespace Bank.Online.WesternUnion
{
    [DataRoot("response")]
    public class WesternUnionNonceResponse : Ack
    {
        [DataAttribute("nonce")]
        public string Nonce { get; set; }
    }

    public class WesternUnionPaging
    {
        [DataProperty("offset")]
        public int? Offset { get; set; }

        [DataProperty("max")]
        public int? Max { get; set; }
    }

    [DataRoot("profile")]
    public class WesternUnionProfile
    {
        /// <summary>
        /// Only subclasses or code in this assembly can assign these values, because the setters
        /// are protected internal; SystemProtection is narrower and can be set from this assembly
        /// only.
        /// </summary>
        [DataProperty("nonce")]
        public string Nonce { get; protected internal set; }

        [DataAttribute("missing_info")]
        public bool MissingInformation { get; protected internal set; }

        [DataProperty("protected_system")]
        public ProtectedSystemInformation SystemProtection { get; internal set; }
    }
}
