/*
 * Describes a country or subregion that money can be sent to, extending RegionDetail with display
 * names, flags and optional transfer limits. Person.BuildTransferConstraints reads Constraints
 * from the country and region entries of this type and merges them with the place's limits.
 */
using System;
using Bank.Online.Geography;
using Enterprise.Serialization;

using DataSetType = Enterprise.Serialization.DataSetType;

namespace Bank.Online.WesternUnion
{
    [DataRoot( "region" )]
    public class DestinationRegion : RegionDetail
    {
        [DataAttribute( "english_name", DataSetType.Csv )]
        public string EnglishName
        {
            get;
            set;
        }

        /// <summary>
        /// Prefers LocalName and falls back to EnglishName when LocalName is null, empty or
        /// whitespace, so a LocalName of "  " yields EnglishName.
        /// </summary>
        public string DisplayName
        {
            get{ return string.IsNullOrWhiteSpace( LocalName ) ? EnglishName : LocalName; }
        }

        [DataAttribute( "local_name", DataSetType.Csv )]
        public string LocalName
        {
            get;
            set;
        }

        [DataAttribute( "postal_name", DataSetType.Csv )]
        public string PostalName
        {
            get;
            set;
        }

        [DataAttribute( "requires_subregion", DataSetType.Csv )]
        public bool RequiresSubregion
        {
            get;
            set;
        }

        [DataAttribute( "requires_place", DataSetType.Csv )]
        public bool RequiresPlace
        {
            get;
            set;
        }

        [DataAttribute( "allow_currency_fixation", DataSetType.Csv )]
        public bool SupportsCurrencyFixation
        {
            get;
            set;
        }

        [DataProperty( "name_format", DataSetType.Csv, DataSetType.Xml)]
        public SurnameFormat? DefaultSurnameFormat
        {
            get;
            set;
        }

        [DataProperty( "constraints", DataSetType.Csv, DataSetType.Xml, Order = 99 )]
        public MoneyTransferConstraints Constraints
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so absent, true and false stay three distinct states.
        /// </summary>
        [DataAttribute( "excluded", DataSetType.Csv )]
        public bool? IsExcluded
        {
            get;
            set;
        }

        [DataAttribute( "max_receive_amount", DataSetType.Csv )]
        public decimal? ReceiveMaxAmount
        {
            get;
            set;
        }

        /// <summary>
        /// Compares the inherited Name ordinally ignoring case, so "abc" and "ABC" compare equal;
        /// its signature fits Comparison&lt;DestinationRegion&gt;, so it can be passed straight to
        /// List.Sort.
        /// </summary>
        public static int SortRegion( DestinationRegion left, DestinationRegion right )
        {
            return String.Compare( left.Name, right.Name, StringComparison.OrdinalIgnoreCase );
        }
    }
}
