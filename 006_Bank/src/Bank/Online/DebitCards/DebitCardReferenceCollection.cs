namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a collection of debit card references
    /// </summary>
    [DataRoot("debit_cards")]
    [CollectionDataContract(Name = "DebitCardReferenceCollections", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardReferenceCollection : List<DebitCardReference>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DebitCardReferenceCollection"/> class.
        /// </summary>
        public DebitCardReferenceCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebitCardReferenceCollection"/> class.
        /// </summary>
        /// <param name="capacity">
        /// An integer value that indicates the capacity.
        /// </param>
        public DebitCardReferenceCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebitCardReferenceCollection"/> class.
        /// </summary>
        /// <param name="collection">
        /// An enumerable collection of <see cref="DebitCardReference"/> references to initialize with.
        /// </param>
        public DebitCardReferenceCollection(IEnumerable<DebitCardReference> collection) : base(collection)
        {
        }

        /// <summary>
        /// Converts an instance of <see cref="DebitCardReference"/> to a list of references to debit cards.
        /// </summary>
        /// <param name="right">
        /// The <see cref="DebitCardReference"/> that will be converted to a list of references to debit cards.
        /// </param>
        /// <returns>
        /// The converted result that is a new instance of <see cref="DebitCardReferenceCollection"/>.
        /// </returns>
        public static implicit operator DebitCardReferenceCollection(DebitCardReference right)
        {
            // A null reference converts to a null collection rather than to a list holding one
            // null entry.
            return right == null ? null : new DebitCardReferenceCollection { right };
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
        public static DebitCardReferenceCollection operator +(DebitCardReferenceCollection left, DebitCardReference right)
        {
            // A null item leaves left untouched, so the result can still be null when both
            // operands are null.
            if (right == null)
            {
                return left;
            }
            // A null left is replaced with a new collection, so x = x + item works on an unset
            // variable.
            if (left == null)
            {
                left = new DebitCardReferenceCollection();
            }
            // This adds to left itself rather than to a copy, so a + item also changes a.
            left.Add(right);
            return left;
        }    
    }
}
