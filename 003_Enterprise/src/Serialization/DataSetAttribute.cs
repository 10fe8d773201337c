/*
 * Base attribute that records which data set and custom sets a member belongs to, plus
 * private-setter access. AppendDataSets copies these onto a DataBaseMap.
 */
using Enterprise.Reflection;
using System;

namespace Enterprise.Serialization
{
    public abstract class DataSetAttribute : Attribute, IDataPropertyAttribute
    {
        public String Name { get; set; }

        public Boolean PrivateSetterAccess
        {
            get
            {
                return _privateSetter ?? false;
            }
            set
            {
                _privateSetter = value;
            }
        }
        /// <summary>
        /// Null means never assigned; the public getter reports that as false, but AppendDataSets
        /// passes the null through.
        /// </summary>
        internal Boolean? _privateSetter = null;

        public DataSetType DataSet
        {
            get
            {
                return _set;
            }
            set
            {
                _set = value;
            }
        }
        /// <summary>
        /// Content unless a constructor or initializer changes it.
        /// </summary>
        private DataSetType _set = DataSetType.Content;

        public String CustomSet { get; set; }

        /// <summary>
        /// Overwrites the map's PrivateSetterAccess and DataSet, and adds custom set names to any
        /// already present.
        /// </summary>
        public void AppendDataSets(DataBaseMap map)
        {
            map.PrivateSetterAccess = _privateSetter;
            map.DataSet = DataSet;

            // Names are split on commas but not trimmed, so "a, b" adds "a" and " b". Null or
            // blank leaves the map's custom set unchanged.
            if(!String.IsNullOrWhiteSpace(CustomSet))
            {
                String[] qualifiers = CustomSet.Split(
                    new char[] { ',' }, 
                    StringSplitOptions.RemoveEmptyEntries );

                map.CustomSet.UnionWith( qualifiers );
            }
        }
    }
}
