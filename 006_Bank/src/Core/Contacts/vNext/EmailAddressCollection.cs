namespace Core.Contacts.vNext
{
    using System;
    using System.Collections.Generic;

    using Bank.Online.Geography;

    using Enterprise.Serialization;


    /// <summary>
    /// A collection of one or more email addresses.
    /// </summary>
    [DataRoot("email_addresses")]
    public class EmailAddressCollection : List<IEmailAddress>, IEmailAddressCollection
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EmailAddressCollection()
            : base()
        {
        }


        /// <summary>
        /// Constructor with a specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of email addresses that the collection is initially capable of housing before expanding.</param>
        public EmailAddressCollection(int capacity)
            : base(capacity)
        {
        }


        /// <summary>
        /// Constructor with an initial set of email addresses.
        /// </summary>
        /// <param name="collection">A collection of email addresses that will constitute the initial values of this instance.</param>
        public EmailAddressCollection(IEnumerable<EmailAddress> collection)
            : base(collection)
        {
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Gets the email address from the collection with the specified identifier.
        /// </summary>
        /// <param name="id">The identifier to select an item by.</param>
        /// <returns>The email address if it exists within the collection; otherwise, <c>null</c>.</returns>
        public IEmailAddress Get(string id)
        {
            // Lookup is by Id using an ordinal, case-sensitive comparison. The first match in
            // ordinal order is returned, and null is returned when nothing matches or the list is
            // empty.
            foreach (IEmailAddress emailAddress in this)
            {
                if (String.Equals(id, emailAddress.Id, StringComparison.Ordinal))
                {
                    return emailAddress;
                }
            }
            return null;
        }


        /// <summary>
        /// Updates the collection with a new entry; if the entry already exists the original item is replaced.
        /// </summary>
        /// <param name="email">The updated email information.</param>
        public void Update(IEmailAddress email)
        {
            // The email argument must not be null, because its Id is read on every pass.
            bool Exists = false;
            // The whole list is scanned, so every entry with the same Id is replaced by the same
            // instance.
            for (int i = 0; i < Count; i++)
            {
                if (String.Equals(email.Id, this[i]?.Id, StringComparison.Ordinal))
                {
                    Exists = true;
                    this[i] = email;
                }
            }

            // An Id not already present is added, so a repeated Update with the same Id never
            // grows the list.
            if (!Exists)
            {
                Add(email);
            }
            // The list is re-sorted by Ordinal after each update. Entries with no Ordinal are
            // treated as Int16.MaxValue and end up last; for example, ordinals 2, null and 1 sort
            // to 1, 2, null.
            Sort(this.SortByOrdinal);
        }


        // Sorts the records by their ordinal
        private int SortByOrdinal(IEmailAddress x, IEmailAddress y)
        {
            // Sorting so that the largest numbers are at the end
            return (x.Ordinal ?? Int16.MaxValue).CompareTo(y.Ordinal ?? Int16.MaxValue);
        }

        #endregion Methods
    }
}
