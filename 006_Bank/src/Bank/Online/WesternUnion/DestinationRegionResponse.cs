/*
 * Response holding one destination region together with the subregions and places listed under it.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "response" )]
    public class DestinationRegionResponse : Ack
    {
        [DataProperty( "region", DataSetType.Csv, DataSetType.Xml )]
        public DestinationRegion Region
        {
            get;
            set;
        }

        /// <summary>
        /// Neither Subregions nor Places is initialised here, so each stays null unless it is
        /// assigned.
        /// </summary>
        [DataProperty( "subregions", DataSetType.Csv, DataSetType.Xml)]
        public DestinationRegionCollection Subregions
        {
            get;
            set;
        }

        [DataProperty( "places", DataSetType.Csv, DataSetType.Xml)]
        public DestinationPlaceCollection Places
        {
            get;
            set;
        }
    }
}
