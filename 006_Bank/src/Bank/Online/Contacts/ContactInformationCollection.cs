namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of contact points for a customer.
    /// </summary>
    [DataRoot("contact_information")]
    public class ContactInformationCollection : List<ContactInformation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactInformationCollection" /> class.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.List{ContactInformation}" />
        public ContactInformationCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactInformationCollection" /> class.
        /// </summary>
        /// <param name="capacity">
        /// The initial capacity of the list.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{ContactInformation}" />
        public ContactInformationCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactInformationCollection" /> class.
        /// </summary>
        /// <param name="collection">
        /// An enumerable collection of contact information to populate the list.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{ContactInformation}" />
        public ContactInformationCollection(IEnumerable<ContactInformation> collection) : base(collection)
        {
        }

        /// <summary>   
        /// Find contact information.
        /// </summary>
        /// <param name="id">
        /// A <see cref="string"/> value representing the identifier for the contact information.
        /// </param>
        /// <returns>
        /// An instance of a <see cref="ContactInformation"/> for the identifier given.
        /// </returns>
        public ContactInformation Find(string id)
        {
            // This is a linear scan that returns the first match, so duplicate ids beyond the
            // first can never be found.
            for (int i = 0, count = Count; i < count; ++i)
            {
                // The comparison is ordinal and case-sensitive. A null id matches an entry whose
                // Id is also null.
                if (string.Equals(this[i].Id, id, StringComparison.Ordinal))
                {
                    return this[i];
                }
            }

            // No match returns null rather than throwing, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Converts a type of <see cref="ContactInformation"/> to a <see cref="ContactInformationCollection"/>.
        /// </summary>
        /// <param name="right">
        /// A <see cref="ContactInformation"/> that the operator applies to.
        /// </param>
        /// <returns>
        /// The converted result that is a new instance of <see cref="ContactInformationCollection"/>.
        /// </returns>
        public static implicit operator ContactInformationCollection(ContactInformation right)
        {
            // A null item converts to a null collection rather than to a list holding one null
            // entry.
            return right == null ? null : new ContactInformationCollection { right };
        }

        /// <summary>
        /// Implements the operator =+.
        /// </summary>
        /// <param name="left">
        /// The left.
        /// </param>
        /// <param name="right">
        /// The right.
        /// </param>
        /// <returns>
        /// The results of the operation.
        /// </returns>
        public static ContactInformationCollection operator +(ContactInformationCollection left, ContactInformation right)
        {
            // A null item leaves left unchanged, so the result is null when both operands are
            // null.
            if (right == null)
            {
                return left;   
            }
            if (left == null)
            {
                left = new ContactInformationCollection();
            }
            // The item is added to left itself, so the caller's collection changes as well as the
            // returned one.
            left.Add(right);
            return left;
        }    
    }
}
