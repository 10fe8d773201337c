/*
 * Groups how an enumeration's items are serialized: a default map, per-item-type maps in TypeMaps,
 * and the same output-selection state as DataOutputMap. LookupType reads TypeMaps to turn an
 * incoming element name and namespace back into the item type to create.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.Serialization
{
    public class DataEnumerationRules : IDataOutputMap
    {
        public DataEnumerationMap DefaultMap { get; set; }

        public Boolean AllowDerivedTypes { get; set; }

        public Boolean InheritOutput
        {
            get
            {
                return _inheritOutputData;
            }
            set
            {
                _inheritOutputData = value;
            }
        }

        public HashSet<DataSetType> OutputData
        {
            get
            {
                return _outputData;
            }
            protected set
            {
                _outputData = value;
            }
        }

        public HashSet<String> OutputCustom
        {
            get
            {
                return _outputCustom;
            }
            protected set
            {
                _outputCustom = value;
            }
        }

        public Dictionary<Type, DataEnumerationMap> TypeMaps { get; internal set; }

        /// <summary>
        /// Returns the first TypeMaps key whose map matches, or null if none does. The key type is
        /// passed to IsMatch, so an unnamed map matches by its type's generated name. Dictionary
        /// enumeration order is not specified, so if two maps match the same name, which one wins
        /// is not fixed.
        /// </summary>
        public Type LookupType(String name, String uriSpace = null)
        {
            foreach(var kv in TypeMaps)
            {
                if ( kv.Value.IsMatch ( name, uriSpace, kv.Key ) )
                    return kv.Key;
            }

            return null;
        }

        /// <summary>
        /// Starts true, matching DataOutputMap and DataOutputAttribute.
        /// </summary>
        private Boolean _inheritOutputData = true;
        private HashSet<DataSetType> _outputData = new HashSet<DataSetType>();
        private HashSet<String> _outputCustom = new HashSet<String> ( StringComparer.OrdinalIgnoreCase );

        /// <summary>
        /// Internal so that rule sets are created inside this assembly, always with a non-null
        /// DefaultMap and an empty TypeMaps.
        /// </summary>
        internal DataEnumerationRules()
        {
            DefaultMap = new DataEnumerationMap();
            TypeMaps = new Dictionary<Type, DataEnumerationMap>();
        }
    }
}
