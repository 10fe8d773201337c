namespace Bank.Online.DebitCards.Features
{
    using Enterprise.Serialization;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a placeholder for unknown debit card account features.
    /// </summary>
    [DataRoot("unknown")]
    [CollectionDataContract(Name = "UnknownDebitCardFeature", Namespace = "urn:bank:online:debitcards:features")]
    public class UnknownDebitCardFeature : Dictionary<string, object>, IDebitCardFeature
    {
        /// <summary>
        /// Gets the type name for the unknown debit card account feature.
        /// </summary>
        [DataAttribute("$type", DataSetType.Always)]
        public string Type { get; protected internal set; }
    }
}
