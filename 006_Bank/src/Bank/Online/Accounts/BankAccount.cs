/*
 * Describes one online bank account as a read-only data contract. Identity and display fields are
 * plain attributes, while permissions, visibility, product, category, balance, institution,
 * features, limits and statement settings are nested objects. Most setters are protected internal,
 * so values arrive through deserialization or code inside the assembly. Nonce, Transactions and
 * IsSelected are the publicly settable exceptions. An AccountResponse converts implicitly to the
 * account it carries, or throws the exception built from that response. Can combines the
 * permission set with the visibility settings to decide whether a feature is offered.
 */
using System;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.Runtime.Serialization;
using Bank.Online.Security;
using Bank.Online.Transactions;
using Bank.Online.Accounts.Statements;

namespace Bank.Online.Accounts
{
    [DataRoot("account")]
    [DataContract(Name = "BankAccount", Namespace = "urn:bank:online:acounts")]
    public class BankAccount
    {
        [DataMember]
        [DataAttribute("reference", DataSetType.Read)]
        public int Reference { get; protected internal set; }

        /// <summary>
        /// Nonce has no DataMember attribute, so the DataContract serializer skips it and only the
        /// DataAttribute mapping reads it.
        /// </summary>
        [DataAttribute("nonce", DataSetType.Read)]
        public string Nonce { get; set; }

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
        [DataAttribute("opened", DataSetType.Read, Format = "date")]
        public DateTime Opened { get; protected internal set; }

        [DataMember]
        [DataProperty("permissions", DataSetType.Read)]
        public EligibleFeatures Permissions { get; protected internal set; }

        [DataMember]
        [DataProperty("visibility", DataSetType.Read)]
        public FeatureVisibilitySettings Visibility { get; protected internal set; }

        [DataMember]
        [DataProperty("product", DataSetType.Read)]
        public ProductType Product { get; protected internal set; }

        [DataMember]
        [DataProperty("category", DataSetType.Read)]
        public ProductCategory Category { get; protected internal set; }

        [DataMember]
        [DataProperty("balance", DataSetType.Read)]
        public AccountBalance Balance { get; protected internal set; }

        [DataMember]
        [DataProperty("institution", DataSetType.Read)]
        public HostingInstitution Institution { get; protected internal set; }

        [DataMember]
        [DataProperty("features", DataSetType.Read)]
        public AccountFeatureCollection Features { get; protected internal set; }

        [DataMember]
        [DataProperty("limits", DataSetType.Read)]
        public TransactionSettingsCollection Transactions { get; set; }

        [DataMember]
        [DataProperty("statements", DataSetType.Read)]
        public StatementSettings Statements { get; protected internal set; }

        /// <summary>
        /// Returns false whenever either Permissions or Visibility is missing. Otherwise the
        /// permissions must allow the requested features. When a visibility flag other than None is
        /// passed, that flag must also not be set; for example, Can(x) ignores visibility entirely,
        /// while Can(x, v) fails if Visibility.IsSet(v) is true.
        /// </summary>
        public bool Can(FeatureAccess features, FeatureVisibility visible = FeatureVisibility.None)
        {
            if ((this.Permissions == null) || (this.Visibility == null))
            {
                return false;
            }
            return this.Permissions.IsAllowed(features) && ((visible == FeatureVisibility.None) || !this.Visibility.IsSet(visible));
        }

        /// <summary>
        /// Lets a service response be assigned directly to a BankAccount. Responses.CanCast(right,
        /// true) decides whether the response is usable; if it is not, the exception built from the
        /// response is thrown rather than null being returned.
        /// </summary>
        public static implicit operator BankAccount(AccountResponse right)
        {
            if (Responses.CanCast(right, true))
            {
                return right.Account;
            }
            throw Responses.BuildException(right);
        }

        /// <summary>
        /// Local selection state with no serialization attributes.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Formats Balance.Current through the shared currency formatter with false as its second
        /// argument. It reads Balance directly, so Balance must be set before this is read.
        /// </summary>
        public string FormattedBalance => Core.CurrencyFormatter.ToCurrency(Balance.Current, false);
    }
}
