namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;
    using System;

    /// <summary>
    /// Represents the response to a request to create email address information.
    /// </summary>
    [DataRoot("response")]
    public class EmailAddressCreationResponse : Ack
    {
        /// <summary>
        /// Gets the email address.
        /// </summary>
        [DataProperty("address", DataSetType.Always, DataSetType.Never)]
        public string Address { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the contact information is enabled for sending security challenge codes.
        /// </summary>
        [DataProperty("challenges", DataSetType.Always, DataSetType.Never)]
        public bool? Challenges { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the contact information is enabled for communication with the customer.
        /// </summary>
        [DataProperty("enabled", DataSetType.Always, DataSetType.Never)]
        public bool? Enabled { get; protected internal set; }

        /// <summary>
        /// Gets the point in time when the contact information is active from.
        /// </summary>
        [DataProperty("from", DataSetType.Always, DataSetType.Never)]
        public DateTime? From { get; protected internal set; }

        /// <summary>
        /// Gets a unique reference for the contact point data.
        /// </summary>
        [DataProperty("id", DataSetType.Always, DataSetType.Never)]
        public string Id { get; protected internal set; }

        /// <summary>
        /// Gets a numeric index in which this contact point is ordered relative to others the same customer may have.
        /// Low-number contact points take the higher precedence.
        /// </summary>
        [DataProperty("ordinal", DataSetType.Always, DataSetType.Never)]
        public short? Ordinal { get; protected internal set; }

        /// <summary>
        /// Gets an indication of whether the record is the primary record of its kind -- e.g. primary contact -- for the customer.
        /// </summary>
        [DataProperty("primary", DataSetType.Always, DataSetType.Never)]
        public bool? Primary { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the contact information can be used by 3rd-parties.
        /// </summary>
        [DataProperty("solicitation", DataSetType.Always, DataSetType.Never)]
        public bool? Solicitation { get; protected internal set; }

        /// <summary>
        /// Gets a name or label to display the contact information by.
        /// </summary>
        [DataProperty("tag", DataSetType.Always, DataSetType.Never)]
        public string Tag { get; protected internal set; }

        /// <summary>
        /// Gets the point in time in which the contact information is to remain valid for communication to a customer.
        /// </summary>
        [DataProperty("thru", DataSetType.Always, DataSetType.Never)]
        public DateTime? Thru { get; protected internal set; }

        /// <summary>
        /// Gets the point in time in which the contact information has been verified for usage in communication to a customer.
        /// </summary>
        [DataProperty("verified", DataSetType.Always, DataSetType.Never)]
        public DateTime? Verified { get; protected internal set; }
    }
}
