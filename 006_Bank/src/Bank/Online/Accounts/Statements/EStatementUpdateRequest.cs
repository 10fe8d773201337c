/*
 * A request to change one account's paperless setting, sent with a nonce. Paperless is nullable,
 * so a request can leave it unset.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("update")]
    public class EStatementUpdateRequest
    {
        [DataAttribute("account")]
        public int Account { get; set; }

        [DataAttribute("nonce")]
        public string Nonce { get; set; }

        [DataAttribute("paperless")]
        public bool? Paperless { get; set; }
    }
}
