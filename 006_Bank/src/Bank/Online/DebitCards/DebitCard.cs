/*
 * Models one debit card for the Enterprise serializer under a "debit_card" root. Scalar values
 * such as reference, nonce, mask and dates are attributes, and linked accounts, address,
 * permissions, restrictions, balance and features are nested properties. Most members can be set
 * only inside the assembly or by a subclass; the address, restrictions and feature list have
 * public setters. A DebitCardResponse converts implicitly into a card, and the conversion either
 * unwraps it or throws.
 */
using Bank.Online.Accounts;
using Bank.Online.Contacts;
using Bank.Online.Security;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("debit_card")]
    [DataContract(Name = "DebitCard", Namespace = "urn: bank:online:debitcards")]
    public class DebitCard
    {
        [DataAttribute("reference", DataSetType.Key)]
        public Int32 Reference { get; protected internal set; }

        [DataAttribute("nonce", DataSetType.Key)]
        public String Nonce { get; protected internal set; }

        [DataAttribute("nickname", DataSetType.Key)]
        public String Nickname { get; protected internal set; }

        [DataAttribute("mask", DataSetType.Key)]
        public String Mask { get; protected internal set; }

        [DataAttribute("sort", DataSetType.Key)]
        public Int32 SortOrder { get; protected internal set; }

        [DataAttribute("nameOnCard", DataSetType.Key)]
        public String NameOnCard { get; protected internal set; }

        [DataAttribute("hash", DataSetType.Key)]
        public String Hash { get; protected internal set; }

        [DataAttribute("class", DataSetType.Key)]
        public String Class { get; protected internal set; }

        /// <summary>
        /// Opened is the only member here with a "date" format hint, which tells the serializer how
        /// to write and read this DateTime.
        /// </summary>
        [DataAttribute("opened", DataSetType.Key, Format = "date")]
        public DateTime Opened { get; protected internal set; }

        /// <summary>
        /// Accounts are held as BankAccountReference values rather than full account objects, and a
        /// card has a primary and a secondary slot.
        /// </summary>
        [DataProperty("primary_account", DataSetType.Key)]
        public BankAccountReference PrimaryAccount { get; protected internal set; }

        [DataProperty("secondary_account", DataSetType.Key)]
        public BankAccountReference SecondaryAccount { get; protected internal set; }

        [DataProperty("primary_address", DataSetType.Key)]
        public ContactInformation Address { get; set; }

        [DataProperty("permissions", DataSetType.Key)]
        public EligibleFeatures Permissions { get; protected internal set; }

        [DataProperty("visibility", DataSetType.Key)]
        public FeatureVisibilitySettings Visibility { get; protected internal set; }

        /// <summary>
        /// Typed as an interface, so any IDebitCardRestrictions implementation can be attached and
        /// replaced through the public setter.
        /// </summary>
        [DataProperty("restrictions", DataSetType.Key)]
        public IDebitCardRestrictions Restrictions { get; set; }

        [DataProperty("product", DataSetType.Key)]
        public ProductType Product { get; protected internal set; }

        [DataProperty("category", DataSetType.Key)]
        public ProductCategory Category { get; protected internal set; }

        [DataProperty("balance", DataSetType.Key)]
        public AccountBalance Balance { get; protected internal set; }

        [DataProperty("institution", DataSetType.Key)]
        public HostingInstitution Institution { get; protected internal set; }

        [DataProperty("features", DataSetType.Key)]
        public DebitCardFeatureCollection Features { get; set; }

        /// <summary>
        /// Lets a response be used where a card is expected. CanCast(true) decides whether the
        /// response holds a usable card. If it does, the card is returned. If not, the exception
        /// built by the response is thrown, so a failed call never becomes a silent null here.
        /// </summary>
        public static implicit operator DebitCard(DebitCardResponse right)
        {
            if (right.CanCast(true))
            {
                return right.DebitCard;
            }

            throw right.BuildException();
        }
    }
}
