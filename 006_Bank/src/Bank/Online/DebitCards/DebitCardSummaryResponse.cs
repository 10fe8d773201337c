namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response decorator to a request for a Bank Online Debit Card profile.
    /// </summary>
    [DataRoot("response")]
    [DataContract(Name = "DebitCardSummaryResponse", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardSummaryResponse : Ack
    {
        /// <summary>
        /// Gets or sets the debit card profile.
        /// </summary>
        [DataProperty("profile", DataSetType.Always, DataSetType.Never)]
        public DebitCardManagementProfile Profile { get; set; }

        /// <summary>
        /// Gets references to debit cards for a customer.
        /// </summary>
        [DataMember]
        [DataProperty("debit_cards", DataSetType.Always, DataSetType.Never)]
        public DebitCardCollection DebitCards { get; protected internal set; }

        /// <summary>
        /// Converts one type of object to as <see cref="DebitCardSummaryResponse" />.
        /// </summary>
        /// <param name="right">
        /// The <see cref="DebitCardCollection" /> object that is being converted to a <see cref="DebitCardSummaryResponse" />.
        /// </param>
        /// <returns>
        /// A <see cref="DebitCardSummaryResponse" /> value for the conversion.
        /// </returns>
        public static implicit operator DebitCardSummaryResponse(DebitCardCollection right)
        {
            // A null collection becomes a not-found response. An empty collection is still wrapped
            // as a normal response.
            return right == null ? Responses.NotFound<DebitCardSummaryResponse>() : new DebitCardSummaryResponse { DebitCards = right };
        }
    }
}
