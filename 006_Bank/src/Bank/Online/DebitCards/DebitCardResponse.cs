namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a response to a request about a Bank Online Debit Card.
    /// </summary>
    [DataRoot("response")]
    [DataContract(Name = "AccountResponse", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardResponse : Ack
    {
        /// <summary>
        /// Gets details about the debit card.
        /// </summary>
        [DataProperty("debit_card", DataSetType.Always, DataSetType.Never)]
        public DebitCard DebitCard { get; protected internal set; }

        /// <summary>
        /// Converts a direct instance of <see cref="DebitCard" /> to a response container.
        /// </summary>
        /// <param name="right">
        /// A <see cref="DebitCard" /> that the operator applies to.
        /// </param>
        /// <returns>
        /// The converted result that is a new instance of <see cref="DebitCardResponse" />.
        /// </returns>
        public static implicit operator DebitCardResponse(DebitCard right)
        {
            // A null card becomes a not-found response, never a null response.
            return right == null ? Responses.NotFound<DebitCardResponse>() : new DebitCardResponse { DebitCard = right };
        }
    }
}
