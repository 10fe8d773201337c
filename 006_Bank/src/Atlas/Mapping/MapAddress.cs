/*
 * Holds a postal address: street lines, city, state, country, postal code and an optional
 * geographic point. It is marked both for DataContractSerializer and for the
 * Enterprise.Serialization attributes, under the root name "address". It has no behaviour beyond
 * holding values.
 */
using Enterprise.Geography;
using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Atlas.Mapping
{
    [DataRoot("address")]
    [DataContract(Name = "MapAddress", Namespace = "urn:atlas:mapping")]
    public class MapAddress
    {
        /// <summary>
        /// Lines starts as an empty list, so callers can add lines without a null check, and the
        /// private setter means the list is filled in place rather than replaced.
        /// </summary>
        public MapAddress()
        {
            Lines = new List<string>();
        }

        /// <summary>
        /// DataContractSerializer builds objects without running constructors, so an address read
        /// that way with no lines can leave Lines null rather than empty.
        /// </summary>
        [DataMember, DataProperty("line", DataSetType.In, DataSetType.Explicit)]
        public List<string> Lines { get; private set; }

        [DataMember, DataProperty("city", DataSetType.In, DataSetType.Explicit)]
        public string City { get; set; }

        [DataMember, DataProperty("state", DataSetType.In, DataSetType.Explicit)]
        public string State { get; set; }

        [DataMember, DataProperty("country", DataSetType.In, DataSetType.Explicit)]
        public string Country { get; set; }

        [DataMember, DataProperty("postal_code", DataSetType.In, DataSetType.Explicit)]
        public string PostalCode { get; set; }

        [DataMember, DataProperty("coordinates", DataSetType.In, DataSetType.Explicit)]
        public GeographicPoint Coordinates { get; set; }
    }
}
