namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;

    /// <summary>
    /// The class representing the data needed to create a new email address for a Customer.
    /// </summary>
    [DataRoot("request")]
    public class EmailAddressCreation : ContactInformationCreate
    {
        /// <summary>
        /// Gets and sets the email address.
        /// </summary>
        /// <value>
        /// The email address.
        /// </value>
        [DataProperty("address", DataSetType.Always, DataSetType.Never)]
        public string Address { get; set; }
    }
}
