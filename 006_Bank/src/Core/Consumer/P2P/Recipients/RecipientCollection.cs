/*
 * A List of IRecipient exposed as IRecipientCollection, with the three usual List constructors
 * passed straight to the base. It can hold Recipient and RecipientAnomaly items alike, since both
 * implement IRecipient.
 */
namespace Core.Consumer.P2P.Recipients
{
    using System.Collections.Generic;

    using Enterprise.Serialization;

    [DataRoot("recipients")]
    public class RecipientCollection : List<IRecipient>, IRecipientCollection
    {
        #region Constructors

        public RecipientCollection()
            : base()
        {
        }


        public RecipientCollection(int capacity)
            : base(capacity)
        {
        }


        public RecipientCollection(IEnumerable<IRecipient> collection)
            : base(collection)
        {
        }
        #endregion Constructors
    }
}
