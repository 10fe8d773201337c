/*
 * Holds paperless enrollment state: a nonce, whether enrollment is allowed, whether it is done,
 * and when the terms were accepted. TermsAcceptedOn is null when no date is recorded.
 */
using System;

using Enterprise.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("paperless_enrollment")]
    public class PaperlessEnrollmentProfile
    {
        [DataProperty("nonce")]
        public string Nonce { get; protected internal set; }
        
        [DataAttribute("allowed")]
        public bool IsAllowed { get; protected internal set; }
        
        [DataProperty("enrolled")]
        public bool IsEnrolled { get; protected internal set; }
        
        [DataProperty("terms_accepted")]
        public DateTime? TermsAcceptedOn { get; protected internal set; }
    }
}
