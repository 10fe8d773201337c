namespace Bank.Online.Contacts
{
    using Enterprise.Geography;
    using Enterprise.Serialization;

    /// <summary>
    /// Represents a domestic postal address contact point.
    /// </summary>
    [DataRoot("domestic_address")]
    public class DomesticAddress : ContactPoint
    {
        /// <summary>
        /// Gets the address in a consolodated presentation format.
        /// </summary>
        [DataProperty("formatted_address", DataSetType.Always, DataSetType.Never)]
        public string FormattedAddress { get; protected internal set; }

        /// <summary>
        /// Gets the street.
        /// </summary>
        [DataProperty("street", DataSetType.Always, DataSetType.Never)]
        public string Street { get; protected internal set; }

        /// <summary>
        /// Gets the locator assigned by a postal service.
        /// </summary>
        [DataProperty("postal_code", DataSetType.Always, DataSetType.Never)]
        public string PostalCode { get; protected internal set; }

        /// <summary>
        /// Gets the city.
        /// </summary>
        [DataProperty("city", DataSetType.Always, DataSetType.Never)]
        public string City { get; protected internal set; }

        /// <summary>
        /// Gets the county.
        /// </summary>
        [DataProperty("county", DataSetType.Always, DataSetType.Never)]
        public string County { get; protected internal set; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        [DataProperty("state", DataSetType.Always, DataSetType.Never)]
        public string State { get; protected internal set; }

        /// <summary>
        /// Gets the country code.
        /// </summary>
        [DataProperty("country", DataSetType.Always, DataSetType.Never)]
        public string Country { get; protected internal set; }

        /// <summary>
        /// Gets and sets the geographic coordinates of the contact point.
        /// </summary>
        [DataProperty("coordinates", DataSetType.Always, DataSetType.Never)]
        public GeographicPoint Coordinates { get; set; }
    }
}
