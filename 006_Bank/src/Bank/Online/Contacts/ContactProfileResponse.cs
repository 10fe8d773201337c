namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to a request about a Bank Online contact profile.
    /// </summary>
    [DataRoot("response")]
    [DataContract(Name = "ContactProfileResponse", Namespace = "urn:bank:online:contacts")]
    public class ContactProfileResponse : Ack
    {
        /// <summary>
        /// Gets phone numbers the contact may be reached at.
        /// </summary>
        [DataMember]
        [DataProperty("phone_numbers", DataSetType.Always, DataSetType.Never)]
        public ContactInformationCollection PhoneNumbers { get; protected internal set; }

        /// <summary>
        /// Gets email addresses for the contact.
        /// </summary>
        [DataMember]
        [DataProperty("email_addresses", DataSetType.Always, DataSetType.Never)]
        public ContactInformationCollection EmailAddresses { get; protected internal set; }

        /// <summary>
        /// Gets postal addresses for the contact.
        /// </summary>
        [DataMember]
        [DataProperty("postal_addresses", DataSetType.Always, DataSetType.Never)]
        public ContactInformationCollection PostalAddresses { get; protected internal set; }
    }
}
