namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;

    /// <summary>
    /// Represents an email address contact point.
    /// </summary>
    [DataRoot("email")]
    public class EmailAddress : ContactPoint
    {
        /// <summary>
        /// Gets the email address.
        /// </summary>
        [DataAttribute("address", DataSetType.Always)]
        public string Address { get; protected internal set; }
    }
}
