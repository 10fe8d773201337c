namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;

    /// <summary>
    /// Represents the details provided when creating contact point information.
    /// </summary>
    [DataRoot("contact_information")]
    public abstract class ContactInformationCreate
    {
        /// <summary>
        /// Gets and sets a name to tag the contact information record with.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value representing the name or label to tag the contact point with.
        /// </value>
        [DataProperty("tag", DataSetType.Always, DataSetType.Never)]
        public string Tag { get; set; }

        /// <summary>
        /// Gets and sets an indication of whether the contact point is to be set as the primary means of communication with the customer.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> that indicates whether contact point is to be set as the primary means of communication with the customer or not.
        /// <b>null</b> indiciates that the preference has not been set.
        /// </value>
        [DataProperty("primary", DataSetType.Always, DataSetType.Never)]
        public bool? IsPrimary { get; set; }

        /// <summary>
        /// Gets and sets an indication of whether the contact point is to be enabled for advertisement or solicitation contact points as the primary means of communication with the customer.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> that indicates whether the contact point is to be enabled for advertisement or solicitation contact points or not.
        /// <b>null</b> indiciates that the preference has not been set.
        /// </value>
        [DataProperty("solicitation", DataSetType.Always, DataSetType.Never)]
        public bool? AllowSolicitation { get; set; }
    }
}
