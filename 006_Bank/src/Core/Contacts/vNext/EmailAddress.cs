namespace Core.Contacts.vNext
{
    using Bank.Online.Geography;

    using Enterprise;
    using Enterprise.Serialization;

    /// <summary>
    /// Information about an email address; used when there aren't any anomalies.
    /// </summary>
    [DataRoot("email")]
    public class EmailAddress : ContactInformation, IEmailAddress
    {
        #region Properties

        /// <summary>
        /// Gets the electronic mail address information after parsing and validation.
        /// </summary>
        [DataProperty("address", DataSetType.Sync, DataSetType.None)]
        public string Address { get; set; }

        #endregion Properties
    }
}
