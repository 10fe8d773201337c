/*
 * Holds what a client submits to send money. It can be converted implicitly into a
 * SendInquiryRequest carrying the same inputs.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    public class SendMoneyTransferRequest : MoneyTransferRequest
    {
        /// <summary>
        /// The inquiry holds the receiver as a plain string, but here it is a full
        /// ManageReceiverRequest; the conversion below keeps only its Oid.
        /// </summary>
        [DataProperty("receiver")]
        public ManageReceiverRequest Receiver { get; set; }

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

        /// <summary>
        /// NotifyOnPickUp and AcceptedFraudNotice have no counterpart in SendInquiryRequest, so the
        /// conversion drops them.
        /// </summary>
        [DataProperty("notify_on_pickup")]
        public List<string> NotifyOnPickUp { get; set; }

        [DataAttribute("fraud_notice")]
        public bool? AcceptedFraudNotice { get; set; }

        /// <summary>
        /// Builds a new SendInquiryRequest field by field: it copies eleven shared values and
        /// reduces the receiver to its Oid. Neither right nor right.Receiver may be null, since
        /// both are dereferenced without a check and a null in either throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator SendInquiryRequest(SendMoneyTransferRequest right)
        {
            return new SendInquiryRequest
            {
                Amount = right.Amount,
                AmountCurrency = right.AmountCurrency,
                Answer = right.Answer,
                ContactPhone = right.ContactPhone,
                Currency = right.Currency,
                FromAccount = right.FromAccount,
                FromAddress = right.FromAddress,
                Membership = right.Membership,
                PromotionCode = right.PromotionCode,
                Question = right.Question,
                Receiver = right.Receiver.Oid,
                ServiceOffering = right.ServiceOffering
            };
        }
    }
}
