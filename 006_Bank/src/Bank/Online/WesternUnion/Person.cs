/*
 * A party to a transfer, holding names, a membership and a destination made of country, region and
 * place. It can format that destination as text and merge the limits of each level into one
 * MoneyTransferConstraints.
 */
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "person" )]
    public class Person
    {
        [DataAttribute( "oid", DataSetType.Csv, Order = 0 )]
        public string Oid
        {
            get;
            set;
        }

        [DataProperty( "country", DataSetType.Csv, DataSetType.Xml, Order = 1 )]
        public DestinationRegion Country
        {
            get;
            set;
        }

        [DataProperty( "region", DataSetType.Csv, DataSetType.Xml, Order = 2 )]
        public DestinationRegion Region
        {
            get;
            set;
        }

        [DataProperty( "place", DataSetType.Csv, DataSetType.Xml, Order = 3 )]
        public DestinationPlace Place
        {
            get;
            set;
        }

        [DataAttribute( "given_name", DataSetType.Csv, Order = 4 )]
        public string GivenName
        {
            get;
            set;
        }

        [DataProperty( "surname", DataSetType.Csv, DataSetType.Xml, Order = 5 )]
        public SurnameCollection Surname
        {
            get;
            set;
        }

        [DataProperty( "membership", DataSetType.Csv, DataSetType.Xml, Order = 6 )]
        public string Membership
        {
            get;
            set;
        }

        /// <summary>
        /// Joins the levels that are set, place first, separated by commas, so place "A", no region
        /// and country "C" gives "A, C". Country is read without a null check, so it must be set
        /// before this getter is used.
        /// </summary>
        public string Destination
        {
            get
            {
                var s = string.Empty;

                if( Place != null )
                {
                    s = Place.Name + ", ";
                }

                if( Region != null )
                {
                    s += Region.Name + ", ";
                }

                s += Country.Name;
                return s;
            }
        }

        /// <summary>
        /// Applies the country, region and place constraints in turn to an empty set. Apply keeps
        /// the highest minimum and the lowest maximum, so the order does not change the result:
        /// country 10..1000 with region max 800 gives 10..800, and with no levels set both bounds
        /// stay null.
        /// </summary>
        public MoneyTransferConstraints BuildTransferConstraints()
        {
            var constraints = new MoneyTransferConstraints();
            if( Country != null )
                constraints.Apply( Country.Constraints );

            if( Region != null )
                constraints.Apply( Region.Constraints );

            if( Place != null )
                constraints.Apply( Place.Constraints );

            return constraints;
        }
    }
}
