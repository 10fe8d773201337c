/*
 * Carries a transaction search result on top of Ack: the criteria, a reduced account reference, an
 * end flag and the matching transactions.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts
{
    [DataRoot("response")]
    [DataContract(Name = "TransactionSearchResponse", Namespace = "urn:bank:online:acounts")]
    public class TransactionSearchResponse : Enterprise.ServiceModel.Ack
    {
        [DataMember]
        [DataProperty("criteria", DataSetType.Read)]
        public TransactionSearchCriteria Criteria { get; set; }

        [DataMember]
        [DataProperty("account", DataSetType.Read)]
        public BankAccountReference Account { get; set; }

        /// <summary>
        /// IsEnd is nullable, so a missing flag stays distinct from false.
        /// </summary>
        [DataMember]
        [DataProperty("is_end", DataSetType.Read)]
        public bool? IsEnd { get; set; }

        [DataMember]
        [DataProperty("transactions", DataSetType.Read)]
        public TransactionCollection Transactions { get; set; }
    }
}
