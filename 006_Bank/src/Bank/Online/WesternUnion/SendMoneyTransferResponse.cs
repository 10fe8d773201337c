/*
 * Returns the outcome of a send-money step: a nonce, the transfer under money_transfer, the
 * service offerings, the eligible pickup contacts and the destination currencies.
 */
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot("response")]
    public class SendMoneyTransferResponse : Bank.Online.Security.ProtectedSystemResponse
    {
        [DataAttribute("nonce")]
        public string Nonce {get;set;}

        [DataProperty("money_transfer")]
        public SendMoneyTransfer Transfer { get; set; }

        [DataProperty("service_offerings")]
        public ServiceOfferingCollection ServiceOfferings { get; set; }

        /// <summary>
        /// Pickup contacts here are a ContactPointCollection, while SendOptionsResponse lists them
        /// as a ContactInformationCollection.
        /// </summary>
        [DataProperty("pickup_contacts")]
        public Bank.Online.Contacts.ContactPointCollection EligiblePickupContacts { get; set; }

        [DataProperty("currencies")]
        public CurrencyCollection DestinationCurrencies { get; set; }
    }
}
