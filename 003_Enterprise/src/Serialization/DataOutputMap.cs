/*
 * Output-selection state shared by serialization maps: whether output settings are inherited, the
 * selected DataSetType values, and custom set names. DataOutputAttribute.AppendOutput fills these
 * from an attribute.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.Serialization
{
    public abstract class DataOutputMap : DataBaseMap, IDataOutputMap
    {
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

        /// <summary>
        /// Inheritance defaults to true and both sets start empty; custom names ignore case.
        /// </summary>
        private Boolean _inheritOutputData = true;
        private HashSet<DataSetType> _outputData = new HashSet<DataSetType> ();
        private HashSet<String> _outputCustom = new HashSet<String> ( StringComparer.OrdinalIgnoreCase );
    }
}
