/*
 * Request carrying a receiver's details, with country, region and place sent as plain strings
 * rather than the DestinationRegion and DestinationPlace objects that Person holds;
 * ManageReceiverResponse returns the result as a Person.
 */
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "request" )]
    public class ManageReceiverRequest
    {
        [DataAttribute( "oid", DataSetType.Csv )]
        public string Oid
        {
            get;
            set;
        }

        [DataAttribute( "membership", DataSetType.Csv )]
        public string Membership
        {
            get;
            set;
        }

        [DataAttribute( "country", DataSetType.Csv )]
        public string Country
        {
            get;
            set;
        }

        [DataAttribute( "region", DataSetType.Csv )]
        public string Region
        {
            get;
            set;
        }

        [DataAttribute( "place", DataSetType.Csv )]
        public string Place
        {
            get;
            set;
        }

        [DataAttribute( "given_name", DataSetType.Csv )]
        public string GivenName
        {
            get;
            set;
        }

        /// <summary>
        /// Surname is a collection, unlike the single GivenName string, and matches the type of
        /// Person.Surname.
        /// </summary>
        [DataProperty( "surname", DataSetType.Csv, DataSetType.Xml )]
        public SurnameCollection Surname
        {
            get;
            set;
        }
    }
}
