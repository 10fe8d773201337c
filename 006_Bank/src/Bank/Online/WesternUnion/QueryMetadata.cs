/*
 * Defines the request and response bodies of a send inquiry. The request names the receiver,
 * funding source, amount, currency, promotion, offering and security question, and the response
 * returns question availability and the service offerings to choose from.
 */
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    /// <summary>
    /// SendMoneyTransferRequest converts implicitly into this type. Receiver here is therefore a
    /// single string taken from that request's receiver Oid, not a nested receiver object.
    /// </summary>
    [DataRoot("request")]
    public class SendInquiryRequest
    {
        [DataAttribute("receiver")]
        public string Receiver { get; set; }

        [DataAttribute("membership")]
        public string Membership { get; set; }

        [DataAttribute("account")]
        public int? FromAccount { get; set; }

        [DataAttribute("address")]
        public string FromAddress { get; set; }

        [DataAttribute("phone")]
        public string ContactPhone { get; set; }

        [DataAttribute("currency")]
        public string Currency { get; set; }

        [DataAttribute("amount")]
        public decimal? Amount { get; set; }

        [DataAttribute("amount_currency")]
        public CurrencySource AmountCurrency { get; set; }

        [DataAttribute("promotion_code")]
        public string PromotionCode { get; set; }

        [DataAttribute("service_offering")]
        public string ServiceOffering { get; set; }

        [DataAttribute("question")]
        public string Question { get; set; }

        [DataAttribute("answer")]
        public string Answer { get; set; }
    }

    [DataRoot("response")]
    public class SendInquiryResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataAttribute("question_availability")]
        public QuestionAvailability QuestionAvailability { get; set; }

        [DataProperty("service_offerings")]
        public ServiceOfferingCollection ServiceOfferings { get; set; }
    }
}
