/*
 * Response carrying the resolved destination for one place: the place itself plus the region and
 * the country it sits in, both of which are typed as DestinationRegion.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class DestinationPlaceResponse : Ack
    {
        /// <summary>
        /// The Order values 0, 1 and 2 on the three properties rank place first, then region, then
        /// country.
        /// </summary>
        [DataProperty( "place", DataSetType.Csv, DataSetType.Xml, Order = 0 )]
        public DestinationPlace Place
        {
            get;
            set;
        }

        [DataProperty( "region", DataSetType.Csv, DataSetType.Xml, Order = 1 )]
        public DestinationRegion Region
        {
            get;
            set;
        }

        [DataProperty( "country", DataSetType.Csv, DataSetType.Xml, Order = 2 )]
        public DestinationRegion Country
        {
            get;
            set;
        }
    }
}
