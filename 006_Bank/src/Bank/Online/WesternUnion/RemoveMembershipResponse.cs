/*
 * Protected system response returning the card membership that was removed, under the
 * "removed_membership" tag, as a CardMembership object.
 */
using Enterprise.Serialization;
using Bank.Online.Security;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class RemoveMembershipResponse : ProtectedSystemResponse
    {
        [DataProperty( "removed_membership", DataSetType.Csv, DataSetType.Xml)]
        public CardMembership CardMembership
        {
            get;
            set;
        }
    }
}
