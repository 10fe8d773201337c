/*
 * Map entry for a data property, with its IgnoreAfter limit, a derived-type flag and optional
 * enumeration rules for collection values.
 */
using System;
using System.Xml.Serialization;
using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    public class DataPropertyMap : DataOutputMap
    {
        public Int32 IgnoreAfter { get; set; }

        public Boolean AllowDerivedTypes { get; set; }

        public DataEnumerationRules Enumeration { get; set; }

        internal DataPropertyMap()
        {
        }
    }
}
