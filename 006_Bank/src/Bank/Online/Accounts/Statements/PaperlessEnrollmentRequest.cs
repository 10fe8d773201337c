/*
 * A request to enroll in paperless statements, carrying a nonce and a nullable answer on accepting
 * the terms.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("enroll")]
    public class PaperlessEnrollmentRequest
    {
        [DataAttribute("nonce")]
        public string Nonce { get; set; }

        [DataAttribute("terms_accepted")]
        public bool? TermsAccepted { get; set; }
    }
}
