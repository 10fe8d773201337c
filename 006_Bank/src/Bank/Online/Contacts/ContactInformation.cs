namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using System;

    /// <summary>
    /// Represents a collection of contact points along with information about them.
    /// </summary>
    [DataRoot("contact_information")]
    public class ContactInformation
    {
        /// <summary>
        /// Gets the reference to the contact point.
        /// </summary>
        /// <value>
        /// A <see cref="string" /> value representing the contact point's reference.
        /// </value>
        [DataAttribute("id", DataSetType.Always)]
        public string Id { get; protected internal set; }

        /// <summary>
        /// Gets the number used to order contact points relative to each other when a customer has more than one.
        /// </summary>
        /// <value>
        /// A <see cref="int" /> value representing the contact point's order. The least value, <b>1</b>, assigned
        /// to the customer's most preferred contact point.
        /// </value>
        [DataAttribute("ordinal", DataSetType.Always)]
        public int Ordinal { get; protected internal set; }

        /// <summary>
        /// Gets a value indicating whether the contact point is allowed for communication.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> value indicating whether the contact point is enabled or not.
        /// </value>
        [DataAttribute("enabled", DataSetType.Always)]
        public bool IsEnabled { get; protected internal set; }

        /// <summary>
        /// Gets an indication about whether the contact point is also allowed for advertisement.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> value indicating whether solicitation is allowed or not.
        /// </value>
        [DataAttribute("solicitation", DataSetType.Always)]
        public bool AllowSolicitation { get; protected internal set; }

        /// <summary>
        /// Gets or sets an indication whether a contact point is used for delivering challenges.
        /// </summary>
        /// <value>
        /// A <see cref="bool" /> value indicating whether the contact point is used to send security codes or not.
        /// <b>null</b> indiciates that the enablement has not been set.
        /// </value>
        [DataAttribute("challenges", DataSetType.Always)]
        public bool? EnabledForChallenges { get; protected internal set; }

        /// <summary>
        /// Gets the moment in which the channel was verified for usage in communication to a customer.
        /// </summary>
        /// <value>
        /// A <see cref="DateTime" /> value indicating when the contact point was verified.
        /// <b>null</b> indiciates that the point has not been verified.
        /// </value>
        [DataAttribute("verified", DataSetType.Always)]
        public DateTime? VerifiedOn { get; protected internal set; }

        /// <summary>
        /// Gets the name by which the contact point is labeled.
        /// </summary>
        /// <value>
        /// A <see cref="string" /> value assigning a name or label to the contact point.
        /// </value>
        [DataAttribute("tag", DataSetType.Always)]
        public string Tag { get; protected internal set; }

        /// <summary>
        /// Gets the principal contact point.
        /// </summary>
        /// <value>
        /// A <see cref="ContactPoint" /> that represents the customer's contact point.
        /// </value>
        [DataProperty("contact", DataSetType.Always, DataSetType.Never)]
        public ContactPoint Contact { get; set; }
    }
}
