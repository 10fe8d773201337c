namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;

    /// <summary>
    /// Represents the classification of usage and related restrictions of a debit card.
    /// </summary>
    [DataRoot("restrictions")]
    public class DebitCardRestrictions : IDebitCardRestrictions
    {
        /// <summary>
        /// Gets or sets an indication of whether all restrictions should be enabled.
        /// </summary>
        [DataAttribute("all", DataSetType.Always)]
        public bool? All { get; set; }

        /// <summary>
        /// Gets or sets an indication of whether ATM access is to be allowed.
        /// </summary>
        [DataAttribute("atm", DataSetType.Always)]
        public bool? ATM { get; set; }

        /// <summary>
        /// Gets or sets an indication of whether international access is to be allowed.
        /// </summary>
        [DataAttribute("international", DataSetType.Always)]
        public bool? International { get; set; }

        /// <summary>
        /// Gets or sets an indication of whether in-store/point-of-sale purchases are to be allowed.
        /// </summary>
        [DataAttribute("in_store", DataSetType.Always)]
        public bool? InStore { get; set; }

        /// <summary>
        /// Gets or sets an indication of whether online/internet access is to be allowed.
        /// </summary>
        [DataAttribute("online", DataSetType.Always)]
        public bool? Online { get; set; }

        /// <summary>
        /// Gets or sets the limit of a transaction in currency.
        /// </summary>
        [DataAttribute("limit", DataSetType.Always)]
        public decimal? Limit { get; set; }

        /// <summary>
        /// Determines whether all restriction fields have been set.
        /// </summary>
        /// <returns>
        /// A <see cref="bool" /> value that indicates all restriction fields set; otherwise, <b>false</b>.
        /// </returns>
        public bool AllRestrictionsSet()
        {
            // Limit is not part of this check, so a missing limit still counts as all set. All
            // must have a value like the others.
            return All.HasValue && ATM.HasValue && International.HasValue && InStore.HasValue && Online.HasValue;
        }
    }
}
