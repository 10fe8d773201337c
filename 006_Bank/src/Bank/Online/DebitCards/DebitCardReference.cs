namespace Bank.Online.DebitCards
{
    using Accounts;
    using Enterprise.Serialization;
    using Features;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a lightweight the reference to a debit card.
    /// </summary>
    [DataRoot("debit_card")]
    [DataContract(Name = "DebitCardReference", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardReference
    {
        /// <summary>
        /// Gets the debit card reference.
        /// </summary>
        [DataMember]
        [DataAttribute("reference", DataSetType.Always)]
        public int Reference { get; protected internal set; }

        /// <summary>
        /// Gets the debit card name.
        /// </summary>
        [DataMember]
        [DataAttribute("nickname", DataSetType.Always)]
        public string Nickname { get; protected internal set; }

        /// <summary>
        /// Gets a masked variant of the debit card number.
        /// </summary>
        [DataMember]
        [DataAttribute("mask", DataSetType.Always)]
        public string Mask { get; protected internal set; }

        /// <summary>
        /// Gets the relative order assigned to the debit card.
        /// </summary>
        [DataMember]
        [DataAttribute("sort", DataSetType.Always)]
        public int SortOrder { get; protected internal set; }

        /// <summary>
        /// Gets the institution that manges the debit card.
        /// </summary>
        [DataMember]
        [DataProperty("institution", DataSetType.Always, DataSetType.Never)]
        public HostingInstitution Institution { get; protected internal set; }

        /// <summary>
        /// Gets the name of the debit card product type.
        /// </summary>
        [DataMember]
        [DataProperty("product", DataSetType.Always, DataSetType.Never)]
        public ProductType Product { get; protected internal set; }

        /// <summary>
        /// Converts a type of <see cref="BankAccount"/> to a <see cref="DebitCardReference"/>.
        /// </summary>
        /// <param name="right">
        /// A <see cref="BankAccount"/> that the operator applies to.
        /// </param>
        /// <returns>
        /// The converted result that is a new instance of <see cref="DebitCardReference"/>.
        /// </returns>
        public static implicit operator DebitCardReference(BankAccount right)
        {
            // Accessing right's members throws a NullReferenceException when right is null. Unlike
            // the collection conversion, this one does not map null to null.
            return new DebitCardReference
            {
                Reference = right.Reference,
                Nickname = right.Nickname,
                Mask = right.Mask,
                SortOrder = right.SortOrder,
                Product = right.Product,
                Institution = right.Institution
            };
        }
    }
}
