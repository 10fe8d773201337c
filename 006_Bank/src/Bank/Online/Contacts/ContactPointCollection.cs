namespace Bank.Online.Contacts
{
    using Enterprise.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of contact points.
    /// </summary>
    [DataRoot("contact_points")]
    public class ContactPointCollection : List<ContactPoint>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactPointCollection" /> class.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.List{ContactPoint}" />
        public ContactPointCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactPointCollection" /> class.
        /// </summary>
        /// <param name="capacity">
        /// The initial capacity of the list.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{ContactPoint}" />
        public ContactPointCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactPointCollection" /> class.
        /// </summary>
        /// <param name="collection">
        /// An enumerable collection of contact point information to populate from.
        /// </param>
        /// <seealso cref="System.Collections.Generic.List{ContactPoint}" />
        public ContactPointCollection(IEnumerable<ContactPoint> collection) : base(collection)
        {
        }

        /// <summary>
        /// Converts a type of <see cref="ContactPoint"/> to a <see cref="ContactPointCollection"/>.
        /// </summary>
        /// <param name="right">
        /// A <see cref="ContactPoint"/> that the operator applies to.
        /// </param>
        /// <returns>
        /// The converted result that is a new instance of <see cref="ContactPointCollection"/>.
        /// </returns>
        public static implicit operator ContactPointCollection(ContactPoint right)
        {
            // A null contact point converts to null, never to a one-element list with a null
            // entry.
            return right == null ? null : new ContactPointCollection { right };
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
        public static ContactPointCollection operator +(ContactPointCollection left, ContactPoint right)
        {
            // A null item returns left as is, which may itself be null.
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new ContactPointCollection();
            }
            // This changes left in place, so a + p modifies a.
            left.Add(right);
            return left;
        }    
    }
}
