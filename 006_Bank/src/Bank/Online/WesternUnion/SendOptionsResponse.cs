/*
 * Lists the choices for setting up a transfer. It returns the transfer state, memberships,
 * accounts, eligible addresses, phones and pickup contacts, destination currencies, question
 * availability and service offerings.
 */
using Enterprise.Serialization;
using Bank.Online.Contacts;


namespace Bank.Online.WesternUnion
{
    [DataRoot("response")]
    public class SendOptionsResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataProperty("transfer_state")]
        public MoneyTransferSetup State { get; set; }

        [DataProperty("memberships")]
        public CardMembershipCollection Memberships { get; set; }

        [DataProperty("accounts")]
        public Bank.Online.Accounts.BankAccountReferenceCollection Accounts { get; set; }

        /// <summary>
        /// Addresses, phones and pickup contacts all use ContactInformationCollection and differ
        /// only in their element names.
        /// </summary>
        [DataProperty("addresses")]
        public ContactInformationCollection EligibleAddresses { get; set; }

        [DataProperty("phone_numbers")]
        public ContactInformationCollection EligiblePhones { get; set; }

        [DataProperty("currencies")]
        public CurrencyCollection DestinationCurrencies { get; set; }

        [DataAttribute("question_availability")]
        public QuestionAvailability QuestionAvailability { get; set; }

        [DataProperty("service_offerings")]
        public ServiceOfferingCollection ServiceOfferings { get; set; }

        [DataProperty("pickup_contacts")]
        public ContactInformationCollection EligiblePickupContacts { get; set; }
    }
}
