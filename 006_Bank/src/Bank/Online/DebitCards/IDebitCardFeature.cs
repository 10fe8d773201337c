using Enterprise.Serialization;

namespace Bank.Online.DebitCards
{
    /// <summary>
    /// A feature of a debit card. A feature whose type is not known reads as an
    /// UnknownDebitCardFeature.
    /// </summary>
    [DataRoot("feature", DefaultType = typeof(Features.UnknownDebitCardFeature))]
    public interface IDebitCardFeature
    {
    }
}
