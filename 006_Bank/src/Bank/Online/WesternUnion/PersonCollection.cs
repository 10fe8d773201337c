/*
 * List of Person, used for SenderProfileResponse.RecentReceivers, with only the empty and capacity
 * constructors.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "people" )]
    public class PersonCollection : List<Person>
    {
        public PersonCollection()
        {
        }

        public PersonCollection( int capacity ) : base( capacity )
        {
        }
    }
}
