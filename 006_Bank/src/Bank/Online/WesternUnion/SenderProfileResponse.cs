/*
 * Protected response for the sender, listing destination countries as DestinationRegion entries,
 * card memberships, and recent receivers as Person records.
 */
using Enterprise.Serialization;
using Bank.Online.Security;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class SenderProfileResponse : ProtectedSystemResponse
    {
        /// <summary>
        /// Countries reuse DestinationRegionCollection, so each country has the same names, flags
        /// and Constraints as a region.
        /// </summary>
        [DataProperty( "countries", DataSetType.Csv, DataSetType.Xml)]
        public DestinationRegionCollection Countries
        {
            get;
            set;
        }

        [DataProperty( "memberships", DataSetType.Csv, DataSetType.Xml)]
        public CardMembershipCollection Memberships
        {
            get;
            set;
        }

        [DataProperty( "recent_receivers", DataSetType.Csv, DataSetType.Xml)]
        public PersonCollection RecentReceivers
        {
            get;
            set;
        }
    }
}
