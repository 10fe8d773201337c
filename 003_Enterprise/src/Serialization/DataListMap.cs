/*
 * Map entry for a list member, holding the IgnoreAfter limit, whether derived item types are
 * allowed, and a map per item type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    public class DataListMap : DataOutputMap
    {
        public Int32 IgnoreAfter { get; set; }

        public Boolean AllowDerivedTypes { get; set; }

        public Dictionary<System.Type, DataEnumerationMap> TypeMaps
        {
            get;
            private set;
        }

        /// <summary>
        /// TypeMaps has a private setter, so the dictionary created here is the only instance;
        /// callers can add to it but cannot replace it.
        /// </summary>
        internal DataListMap()
        {
            TypeMaps = new Dictionary<System.Type, DataEnumerationMap>();
        }
    }
}
