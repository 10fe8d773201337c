namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;

    /// <summary>
    /// Represents a base type for a contact point.
    /// </summary>
    [DataRoot("contact")]
    public abstract class ContactPoint
    {
        /// <summary>
        /// Gets the unique reference for a contact point of any kind.
        /// </summary>
        [DataAttribute("id", DataSetType.Always)]
        public string Id { get; protected internal set; }
    }
}
