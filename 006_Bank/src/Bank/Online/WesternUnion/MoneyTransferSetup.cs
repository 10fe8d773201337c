/*
 * Collects the choices for setting up a transfer: the sending User, the receiving Person, a bank
 * account reference, a card membership, currency, amount, an optional promotion code and service
 * offering, a security question and answer, and contacts for pickup notifications. Scalar values
 * are tagged with DataAttribute for CSV only, while object values use DataProperty for both CSV
 * and XML.
 */
using Bank.Online.Accounts;
using Bank.Online.Contacts;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "money_transfer" )]
    public class MoneyTransferSetup
    {
        [DataProperty( "sender", DataSetType.Csv, DataSetType.Xml)]
        public User Sender
        {
            get;
            set;
        }

        /// <summary>
        /// Receiver is a Person, so limits for its destination can be computed with
        /// Person.BuildTransferConstraints.
        /// </summary>
        [DataProperty( "receiver", DataSetType.Csv, DataSetType.Xml)]
        public Person Receiver
        {
            get;
            set;
        }

        [DataProperty( "account", DataSetType.Csv, DataSetType.Xml)]
        public BankAccountReference Account
        {
            get;
            set;
        }

        [DataProperty( "membership", DataSetType.Csv, DataSetType.Xml)]
        public CardMembership Membership
        {
            get;
            set;
        }

        [DataProperty( "currency", DataSetType.Csv, DataSetType.Xml)]
        public CurrencyDetail Currency
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an unset amount stays distinct from zero; AmountCurrency is a separate
        /// CurrencySource value kept beside it.
        /// </summary>
        [DataAttribute( "amount", DataSetType.Csv )]
        public decimal? Amount
        {
            get;
            set;
        }

        [DataAttribute( "amount_currency", DataSetType.Csv )]
        public CurrencySource AmountCurrency
        {
            get;
            set;
        }

        [DataAttribute( "promotion_code", DataSetType.Csv )]
        public string PromotionCode
        {
            get;
            set;
        }

        [DataProperty( "service_offering", DataSetType.Csv, DataSetType.Xml )]
        public ServiceOffering ServiceOffering
        {
            get;
            set;
        }

        /// <summary>
        /// QuestionAvailability and ShowDisputeDisclosure are nullable, which leaves an unset state
        /// besides their ordinary values.
        /// </summary>
        [DataAttribute( "question_availability", DataSetType.Csv )]
        public QuestionAvailability? QuestionAvailability
        {
            get;
            set;
        }

        /// <summary>
        /// Question and Answer are plain strings, and nothing here requires them to be set
        /// together.
        /// </summary>
        [DataAttribute( "question", DataSetType.Csv )]
        public string Question
        {
            get;
            set;
        }

        [DataAttribute( "answer", DataSetType.Csv )]
        public string Answer
        {
            get;
            set;
        }

        [DataProperty( "pickup_notifications", DataSetType.Csv, DataSetType.Xml )]
        public ContactInformationCollection PickupNotifications
        {
            get;
            set;
        }

        [DataAttribute("show_dispute_disclosure", DataSetType.Csv)]
        public bool? ShowDisputeDisclosure
        {
            get;
            set;
        }
    }
}
