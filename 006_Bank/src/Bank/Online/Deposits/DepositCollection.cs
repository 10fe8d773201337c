/*
 * List of deposits serialized under "deposits".
 */
using Enterprise.Serialization;
using System.Collections.Generic;

namespace Bank.Online.Deposits
{
    [DataRoot("deposits")]
    public class DepositCollection : List<Deposit>
    {
        public DepositCollection()
            : base()
        {
        }

        public DepositCollection(int capacity)
            : base(capacity)
        {
        }

        public DepositCollection(IEnumerable<Deposit> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// A null deposit returns left untouched. A null left is replaced by a new list, and then
        /// the deposit is appended in place.
        /// </summary>
        public static DepositCollection operator +(DepositCollection left, Deposit right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new DepositCollection();
            }

            left.Add(right);
            return left;
        }
    }
}
