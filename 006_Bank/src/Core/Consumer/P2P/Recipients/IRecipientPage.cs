/*
 * A page of recipients, with a nullable End flag beside the collection.
 */
namespace Core.Consumer.P2P.Recipients
{
    using Enterprise.Serialization;

    [DataRoot("recipients", DefaultType = typeof(RecipientPage))]
    public interface IRecipientPage
    {
        bool? End { get; }

        IRecipientCollection Recipients { get; }
    }
}
