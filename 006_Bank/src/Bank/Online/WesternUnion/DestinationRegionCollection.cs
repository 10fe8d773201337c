/*
 * List of DestinationRegion used for subregion lists and country lists in responses; its three
 * constructors only forward to the empty, capacity and copy constructors of List<T>.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "regions" )]
    public class DestinationRegionCollection : List<DestinationRegion>
    {
        public DestinationRegionCollection()
        {
        }

        public DestinationRegionCollection( int capacity ) : base( capacity )
        {
        }

        public DestinationRegionCollection( IEnumerable<DestinationRegion> collection ) : base( collection )
        {
        }
    }
}
