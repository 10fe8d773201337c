/*
 * Statement settings: the cycle, the channels in use and the channels allowed, both as flag sets,
 * and whether paperless is on and allowed.
 */
using Enterprise.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("statements")]
    public class StatementSettings
    {
        [DataProperty("cycle")]
        public string Cycle { get; protected internal set; }

        [DataProperty("delivery")]
        public StatementDeliveryOptions Delivery { get; protected internal set; }

        /// <summary>
        /// Delivery and Eligibility share one flag type, so Delivery &amp; ~Eligibility gives the
        /// channels in use that are not allowed.
        /// </summary>
        [DataProperty("eligibility")]
        public StatementDeliveryOptions Eligibility { get; protected internal set; }

        [DataProperty("paperless")]
        public bool Paperless { get; protected internal set; }

        [DataProperty("paperless_eligible")]
        public bool PaperlessEligible { get; protected internal set; }
    }
}
