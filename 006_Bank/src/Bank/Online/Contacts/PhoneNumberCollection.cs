namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of phone numbers.
    /// </summary>
    [DataRoot("phone_numbers")]
    public class PhoneNumberCollection : List<PhoneNumber>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneNumberCollection" /> class.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.List{PhoneNumber}" />
        public PhoneNumberCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneNumberCollection" /> class.
        /// </summary>
        /// <param name="capacity">
        /// The initial capacity of the list.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{PhoneNumber}" />
        public PhoneNumberCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneNumberCollection" /> class.
        /// </summary>
        /// <param name="collection">
        /// An enumerable collection of phone number information to populate from.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{PhoneNumber}" />
        public PhoneNumberCollection(IEnumerable<PhoneNumber> collection) : base(collection)
        {
        }
    }
}
