namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;

    /// <summary>
    /// Class that represents the information used to Update a email address contact point.
    /// </summary>
    [DataRoot("request")]
    public class EmailAddressUpdate : ContactInformationCreate
    {
        /// <summary>
        /// Gets and sets the email address.
        /// </summary>
        /// <value>
        /// The email address.
        /// </value>
        [DataProperty("address", DataSetType.Always, DataSetType.Never)]
        public string Address { get; set; }

        /// <summary>
        /// Gets and sets the id, this is sometimes needed in the Uri path to allow parameterizing of the action.
        /// In those cases the value will be stripped before transmission to the service.
        /// </summary>
        [DataAttribute("id", DataSetType.Always)]
        public string Id { get; set; }
    }
}
