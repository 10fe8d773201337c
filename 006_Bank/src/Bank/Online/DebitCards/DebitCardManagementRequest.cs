namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a request to manage a debit card's status.
    /// </summary>
    [DataRoot("update_permissions")]
    [DataContract(Name = "UpdatePermissionsRequest", Namespace = "urn:bank:online:debitcards:actions")]
    public class DebitCardManagementRequest
    {
        /// <summary>
        /// Gets or sets the nonce of the request.
        /// </summary>
        [DataAttribute("nonce", DataSetType.Always)]
        public string Nonce { get; set; }

        /// <summary>
        /// Gets or sets the card reference of the debit card to manage.
        /// </summary>
        [DataAttribute("card", DataSetType.Always)]
        public int Card { get; set; }

        /// <summary>
        /// Gets or sets the indication that all states are to be updated.
        /// </summary>
        [DataAttribute("all", DataSetType.Always)]
        public bool? All { get; set; }

        /// <summary>
        /// Gets or sets the indication that the ATM access is to be enabled/disabled.
        /// </summary>
        [DataAttribute("atm", DataSetType.Always)]
        public bool? ATM { get; set; }

        /// <summary>
        /// Gets or sets the indication that the international access is to be enabled/disabled.
        /// </summary>
        [DataAttribute("international", DataSetType.Always)]
        public bool? International { get; set; }

        /// <summary>
        /// Gets or sets the indication that the in/point-of-sale is to be enabled/disabled.
        /// </summary>
        [DataAttribute("in_store", DataSetType.Always)]
        public bool? InStore { get; set; }

        /// <summary>
        /// Gets or sets the indication that the online/internet purchasing is to be enabled/disabled.
        /// </summary>
        [DataAttribute("online", DataSetType.Always)]
        public bool? Online { get; set; }

        /// <summary>
        /// Gets or sets the transaction limit in currency.
        /// </summary>
        [DataAttribute("limit", DataSetType.Always)]
        public decimal? Limit { get; set; }
    }
}
