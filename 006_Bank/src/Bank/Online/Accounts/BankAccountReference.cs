/*
 * Carries a reduced copy of an account: reference, nickname, mask, sort order, institution,
 * product and balance, without permissions, features or limits. Instances are built by implicit
 * conversion from a BankAccount. RestrictedAccount supplies a placeholder that has only a
 * nickname.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    [DataRoot("account")]
    [DataContract(Name = "BankAccountReference", Namespace = "urn:bank:online:acounts")]
    public class BankAccountReference
    {
        /// <summary>
        /// Each read returns a new instance, so changing one never affects another. In the
        /// placeholder, Reference stays 0 and every property other than Nickname stays null.
        /// </summary>
        public static BankAccountReference RestrictedAccount
        {
            get
            {
                return new BankAccountReference { Nickname = "Restricted" };
            }
        }

        [DataMember]
        [DataAttribute("reference", DataSetType.Read)]
        public int Reference { get; protected internal set; }

        [DataMember]
        [DataAttribute("nickname", DataSetType.Read)]
        public string Nickname { get; protected internal set; }

        [DataMember]
        [DataAttribute("mask", DataSetType.Read)]
        public string Mask { get; protected internal set; }

        [DataMember]
        [DataAttribute("sort", DataSetType.Read)]
        public int SortOrder { get; protected internal set; }

        [DataMember]
        [DataProperty("institution", DataSetType.Read)]
        public HostingInstitution Institution { get; protected internal set; }

        [DataMember]
        [DataProperty("product", DataSetType.Read)]
        public ProductType Product { get; protected internal set; }

        [DataMember]
        [DataProperty("balance", DataSetType.Read)]
        public AccountBalance Balance { get; protected internal set; }

        /// <summary>
        /// Copies fields one by one. Institution, Product and Balance are class instances, so the
        /// reference shares the same objects as the source account rather than copies of them. The
        /// conversion reads right without a null check.
        /// </summary>
        public static implicit operator BankAccountReference(BankAccount right)
        {
            return new BankAccountReference
            {
                Reference = right.Reference,
                Nickname = right.Nickname,
                Mask = right.Mask,
                SortOrder = right.SortOrder,
                Balance = right.Balance,
                Product = right.Product,
                Institution = right.Institution
            };
        }
    }
}
