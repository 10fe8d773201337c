/*
 * Holds a debit card's features as IDebitCardFeature values, with a lookup by feature type and a +
 * operator that tolerates nulls.
 */
using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("features")]
    [CollectionDataContract(Name = "DebitCardFeatureCollection", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardFeatureCollection : List<IDebitCardFeature>
    {
        public DebitCardFeatureCollection()
            : base()
        {
        }

        public DebitCardFeatureCollection(int capacity)
            : base(capacity)
        {
        }

        public DebitCardFeatureCollection(IEnumerable<IDebitCardFeature> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Scans from index 0 and returns the first position whose item is a TValue, including
        /// derived types. It returns -1 for an empty list or no match. Example: for [A, B, A2] with
        /// A2 deriving from A, IndexOf&lt;A&gt;() returns 0.
        /// </summary>
        public int IndexOf<TValue>()
                where TValue : IDebitCardFeature
        {
            for (int index = 0; index < Count; index++)
            {
                object item = this[index];
                if (item is TValue)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// A null feature returns left as is. A null left becomes a new list before Add, and the
        /// same list is returned.
        /// </summary>
        public static DebitCardFeatureCollection operator +(DebitCardFeatureCollection left, IDebitCardFeature right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new DebitCardFeatureCollection();
            }

            left.Add(right);
            return left;
        }
    }
}
