/*
 * Lists debit cards under a "debit_cards" root. Implicit conversions let a single card or a
 * summary response stand where a collection is expected, and + appends a card.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("debit_cards")]
    [CollectionDataContract(Name = "DebitCardCollections", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardCollection : List<DebitCard>
    {
        public DebitCardCollection()
            : base()
        {
        }

        public DebitCardCollection(int capacity)
            : base(capacity)
        {
        }

        public DebitCardCollection(IEnumerable<DebitCard> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// A null card becomes a null collection, not an empty one. Any other card becomes a new
        /// one-element list.
        /// </summary>
        public static implicit operator DebitCardCollection(DebitCard right)
        {
            if (right == null)
            {
                return null;
            }
            else
            {
                return new DebitCardCollection() { right };
            }
        }

        /// <summary>
        /// Mutates and returns left. A null card returns left unchanged, even when left is null. A
        /// null left is first replaced by a new empty list, so null + card yields [card].
        /// </summary>
        public static DebitCardCollection operator +(DebitCardCollection left, DebitCard right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new DebitCardCollection();
            }

            left.Add(right);
            return left;
        }

        /// <summary>
        /// Returns DebitCards when CanCast(true) succeeds; otherwise throws the exception the
        /// response builds.
        /// </summary>
        public static implicit operator DebitCardCollection(DebitCardSummaryResponse right)
        {
            if (right.CanCast(true))
            {
                return right.DebitCards;
            }

            throw right.BuildException();
        }
    }
}
