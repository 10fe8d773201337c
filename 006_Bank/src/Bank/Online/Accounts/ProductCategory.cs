/*
 * Groups accounts under a display category. It carries a resource identifier, name, display style
 * and ordinal alongside a nested BankAccountCollection of the accounts in that category.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Bank.Online.Security;

namespace Bank.Online.Accounts
{
    [DataRoot("category")]
    [DataContract(Name = "ProductCategory", Namespace = "urn:bank:online:acounts")]
    public class ProductCategory
    {
        [DataMember]
        [DataAttribute("resource", DataSetType.Read)]
        public string Resource { get; protected internal set; }

        [DataMember]
        [DataAttribute("name", DataSetType.Read)]
        public string Name { get; protected internal set; }

        [DataMember]
        [DataAttribute("style", DataSetType.Read)]
        public string DisplayStyle { get; protected internal set; }

        /// <summary>
        /// Ordinal is read as an int from the data; nothing in this class orders by it.
        /// </summary>
        [DataMember]
        [DataAttribute("ordinal", DataSetType.Read)]
        public int Ordinal { get; protected internal set; }

        [DataMember]
        [DataProperty("accounts", DataSetType.Read)]
        public BankAccountCollection Accounts { get; protected internal set; }

    }
}
