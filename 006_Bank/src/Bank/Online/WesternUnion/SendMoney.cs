/*
 * Describes the send-money transfer record and the response that wraps it under a send_money
 * element. The transfer carries the MTCN, sender, receiver, funding account, membership, amounts,
 * chosen service offering, security question, bureau details and pickup notifications.
 */
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.WesternUnion
{
    /// <summary>
    /// Besides the DataRoot mapping, this response also carries a DataContract name and namespace
    /// from System.Runtime.Serialization, the only type in these files that does.
    /// </summary>
    [DataRoot("response"), DataContract( Name = "SendMoneyResponse", Namespace="http://schemas.sample-bank.example/bank/online/western_union" )] 
    public class SendMoneyResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataProperty("send_money")]
        public SendMoneyTransfer Transfer { get; set; }
    }

    /// <summary>
    /// As its own root this transfer type is named send_money. SendMoneyResponse nests it under
    /// send_money and SendMoneyTransferResponse under money_transfer, so the element name depends
    /// on the wrapper.
    /// </summary>
    [DataRoot("send_money")]
    public class SendMoneyTransfer : MoneyTransfer
    {
        [DataAttribute("mtcn")]
        public string MTCN { get; set; }

        [DataProperty("sender")]
        public User Sender { get; set; }

        [DataProperty("receiver")]
        public Person Receiver { get; set; }

        [DataProperty("account")]
        public Bank.Online.Accounts.BankAccountReference Account { get; set; }

        [DataProperty("membership")]
        public CardMembership Membership { get; set; }

        [DataAttribute("points_earned")]
        public decimal? PointsEarned { get; set; }

        [DataProperty("currency")]
        public CurrencyDetail Currency { get; set; }

        [DataAttribute("amount")]
        public decimal? Amount { get; set; }

        [DataProperty("amount_currency")]
        public CurrencySource AmountCurrency { get; set; }

        [DataAttribute("promotion_code")]
        public string PromotionCode { get; set; }

        [DataProperty("service_offering")]
        public ServiceOffering ServiceOffering { get; set; }

        /// <summary>
        /// Unlike the QuestionAvailability in SendInquiryResponse and SendOptionsResponse, this one
        /// is declared nullable, so a transfer can leave it unset.
        /// </summary>
        [DataProperty("question_availability")]
        public QuestionAvailability? QuestionAvailability { get; set; }

        [DataAttribute("question")]
        public string Question { get; set; }

        [DataAttribute("answer")]
        public string Answer { get; set; }

        [DataAttribute("show_dispute_disclosure")]
        public bool? ShowDisputeDisclosure { get; set; }
        
        [DataProperty("federal_bureau")]
        public BureauInformation FederalBureau { get; set; } 

        [DataProperty("state_bureau")]
        public BureauInformation StateBureau { get; set; }

        [DataProperty("pickup_notifications")]
        public Bank.Online.Contacts.ContactPointCollection PickupNotifications { get; set; }

        [DataAttribute("txn_corridor")]
        public string TxnCorridor { get; set; }
    }

}
