/*
 * Serializable list of BankAccountReference objects under the accounts root. It offers a
 * single-item conversion and an append operator.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Accounts
{
    [DataRoot("accounts")]
    public class BankAccountReferenceCollection : List<BankAccountReference>
    {
        public BankAccountReferenceCollection() { }
        public BankAccountReferenceCollection(int capacity) : base(capacity) { }
        public BankAccountReferenceCollection(IEnumerable<BankAccountReference> collection) : base(collection) { }

        /// <summary>
        /// A null reference converts to null rather than to an empty list.
        /// </summary>
        public static implicit operator BankAccountReferenceCollection(BankAccountReference right)
        {
            return right == null ? null : new BankAccountReferenceCollection { right };
        }

        /// <summary>
        /// Mutates and returns left. A null right returns left as is, and a null left becomes a new
        /// list before the add.
        /// </summary>
        public static BankAccountReferenceCollection operator + (BankAccountReferenceCollection left, BankAccountReference right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new BankAccountReferenceCollection();
            }
            left.Add(right);
            return left;
        }
    }
}
