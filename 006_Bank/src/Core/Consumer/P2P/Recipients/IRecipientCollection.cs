/*
 * A list of recipients, read from data as a RecipientCollection by default.
 */
namespace Core.Consumer.P2P.Recipients
{
    using System.Collections.Generic;

    using Enterprise.Serialization;

    [DataRoot("recipients", DefaultType = typeof(RecipientCollection))]
    public interface IRecipientCollection : IList<IRecipient>
    {
    }
}
