/*
 * Holds transactions as a serializable list and adds an extension method that compares two
 * transactions by id.
 */
using System;
using System.Collections.Generic;
using Enterprise.Serialization;
using System.Runtime.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts
{
    [DataRoot("transactions")]
    [CollectionDataContract(Name = "TransactionCollection", Namespace = "urn:bank:online:acounts")]
    public class TransactionCollection : List<Transaction>
    {
        public TransactionCollection() { }
        public TransactionCollection(int capacity) : base(capacity) { }
    }

    public static class TransactionHelper
    {
        /// <summary>
        /// Orders by Id using string.CompareTo, which is culture-sensitive. A null obj returns 1,
        /// so tran sorts after it. An object that is not a Transaction throws ArgumentException.
        /// Equal ids return 0.
        /// </summary>
        public static int CompareTo(this Transaction tran, Object obj)
        {
            if (obj == null)
                return 1;
            Transaction otherEmp = obj as Transaction;
            if (otherEmp != null)
                return (tran.Id).CompareTo(otherEmp.Id);
            else
                throw new ArgumentException("Object is not a Transaction");
        }
    }
}
