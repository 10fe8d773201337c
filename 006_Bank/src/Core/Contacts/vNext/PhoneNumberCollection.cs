namespace Core.Contacts.vNext
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using Bank.Online.Geography;

    using Enterprise.Serialization;

    /// <summary>
    /// A collection of one or more telephone numbers.
    /// </summary>
    public class PhoneNumberCollection : List<IPhoneNumber>, IPhoneNumberCollection
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PhoneNumberCollection()
            : base()
        {
        }


        /// <summary>
        /// Constructor with a specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of telephone numbers that the collection is initially capable of housing before expanding.</param>
        public PhoneNumberCollection(int capacity)
            : base(capacity)
        {
        }


        /// <summary>
        /// Constructor with an initial set of telephone numbers.
        /// </summary>
        /// <param name="collection">A collection of telephone numbers that will constitute the initial values of this instance.</param>
        public PhoneNumberCollection(IEnumerable<PhoneNumber> collection)
            : base(collection)
        {
        }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Gets the phone number from the collection with the specified identifier.
        /// </summary>
        /// <param name="id">The identifier to select an item by.</param>
        /// <returns>The telephone number if it exists within the collection; otherwise, <c>null</c>.</returns>
        public IPhoneNumber Get(string id)
        {
            // Lookup uses an ordinal, case-sensitive comparison of Id and returns the first match
            // in sorted order, or null when there is none.
            foreach (IPhoneNumber PhoneNumber in this)
            {
                if (String.Equals(id, PhoneNumber.Id, StringComparison.Ordinal))
                {
                    return PhoneNumber;
                }
            }
            return null;
        }


        /// <summary>
        /// Updates the collection with a new entry; if the entry already exists the original item is replaced.
        /// </summary>
        /// <param name="phone">The updated phone number information.</param>
        public void Update(IPhoneNumber phone)
        {
            // The phone argument must not be null, because its Id is read inside the loop.
            bool Exists = false;
            // The loop does not stop at the first match, so all entries with the same Id are
            // replaced by the same instance.
            for (int i = 0; i < Count; i++)
            {
                if (String.Equals(phone.Id, this[i]?.Id, StringComparison.Ordinal))
                {
                    Exists = true;
                    this[i] = phone;
                }
            }

            // A new Id is appended, and the sort below then positions it.
            if (!Exists)
            {
                Add(phone);
            }
            // The list is re-sorted after each update. Phones without an Ordinal are treated as
            // short.MaxValue and sort last, and equal ordinals may reorder because List.Sort is
            // not stable.
            Sort(this.SortByOrdinal);
        }


        // Sorts the records by their ordinal
        private int SortByOrdinal(IPhoneNumber x, IPhoneNumber y)
        {
            // Sorting so that the largest numbers are at the end
            return (x.Ordinal ?? short.MaxValue).CompareTo(y.Ordinal ?? short.MaxValue);
        }

        #endregion Methods
    }
}
