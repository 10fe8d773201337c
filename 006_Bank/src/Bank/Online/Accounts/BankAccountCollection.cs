/*
 * Holds BankAccount objects as one serializable list. Conversions let a single account, or an
 * AccountSummaryResponse, be used wherever a collection is expected.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
using System.Runtime.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts
{
    [DataRoot("accounts")]
    [CollectionDataContract(Name = "BankAccountCollection", Namespace = "urn:bank:online:acounts")]
    public class BankAccountCollection : List<BankAccount>
    {
        public BankAccountCollection() { }
        public BankAccountCollection(int capacity) : base(capacity) { }
        public BankAccountCollection(IEnumerable<BankAccount> collection) : base(collection) { }

        /// <summary>
        /// A null account converts to a null collection, not an empty one.
        /// </summary>
        public static implicit operator BankAccountCollection(BankAccount right)
        {
            return right == null ? null : new BankAccountCollection { right };
        }

        /// <summary>
        /// Appends in place and returns the same list, so list += account mutates left. A null
        /// account returns left unchanged, even if left is null. A null left is replaced by a new
        /// list before the add.
        /// </summary>
        public static BankAccountCollection operator +(BankAccountCollection left, BankAccount right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new BankAccountCollection();
            }
            left.Add(right);
            return left;
        }

        /// <summary>
        /// Unwraps Accounts from a usable response; otherwise it throws the exception built from
        /// the response.
        /// </summary>
        public static implicit operator BankAccountCollection(AccountSummaryResponse right)
        {
            if (Responses.CanCast(right, true))
            {
                return right.Accounts;
            }
            throw Responses.BuildException(right);
        }
    }
}
