/*
 * Base for attributes that choose which output sets (header, content, verbose) and custom sets a
 * member is written in. AppendOutput copies that choice onto a map. The flags are held in a list,
 * and an empty list means no restriction, so all three Output* getters read true until something
 * is added. OutputSets replaces the list from flags, the Output* setters add or remove one entry,
 * and OutputCustom is a comma-separated view of the custom set names.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Enterprise.Serialization
{
    public abstract class DataOutputAttribute : DataSetAttribute
    {
        /// <summary>
        /// Each setter checks before adding and the OutputSets setter clears first, so an entry
        /// appears at most once in this list.
        /// </summary>
        private List<DataSetType> _outputData = new List<DataSetType> ();
        private Boolean _inheritOutputData = true;
        private List<String> _outputCustom = new List<String>();

        protected DataOutputAttribute()
        {
        }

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

        /// <summary>
        /// Combines the list back into one flags value, starting from Inherit; an empty list yields
        /// just Inherit.
        /// </summary>
        public DataSetType OutputSets
        {
            get
            {
                DataSetType response = DataSetType.Inherit;

                for (Int32 i = 0; i < _outputData.Count; i++)
                    response |= _outputData[i];

                return response;
            }
            set
            {
                // Clears first, so assigning replaces the current selection. Header | Verbose, for
                // example, leaves [Header, Verbose] in the list.
                _outputData.Clear();
                if ( ( value & DataSetType.Header ) == DataSetType.Header )
                    _outputData.Add ( DataSetType.Header );

                if ( ( value & DataSetType.Content ) == DataSetType.Content )
                    _outputData.Add ( DataSetType.Content );

                if ( ( value & DataSetType.Verbose ) == DataSetType.Verbose )
                    _outputData.Add ( DataSetType.Verbose );
            }
        }

        public Boolean OutputContent
        {
            get
            {
                // True when the list is empty or holds Content. After only OutputHeaders = true,
                // the list is [Header] and this reads false.
                return _outputData.Count == 0 || _outputData.Contains(DataSetType.Content);
            }
            set
            {
                if (value && !_outputData.Contains(DataSetType.Content))
                    _outputData.Add(DataSetType.Content);
                else if (!value)
                    _outputData.Remove(DataSetType.Content);
            }
        }

        public Boolean OutputHeaders
        {
            get
            {
                return _outputData.Count == 0 || _outputData.Contains(DataSetType.Header);
            }
            set
            {
                if (value && !_outputData.Contains(DataSetType.Header))
                    _outputData.Add(DataSetType.Header);
                else if (!value)
                    _outputData.Remove(DataSetType.Header);
            }
        }

        public Boolean OutputVerbose
        {
            get
            {
                return _outputData.Count == 0 || _outputData.Contains(DataSetType.Verbose);
            }
            set
            {
                if (value && !_outputData.Contains(DataSetType.Verbose))
                    _outputData.Add(DataSetType.Verbose);
                else if (!value)
                    _outputData.Remove(DataSetType.Verbose);
            }
        }

        /// <summary>
        /// Read as the entries joined by ", ", for example "a, b"; empty when none are set.
        /// </summary>
        public String OutputCustom
        {
            get
            {
                StringBuilder output = new StringBuilder();
                for (Int32 i = 0; i < _outputCustom.Count; i++)
                {
                    if (i > 0)
                        output.Append(", ");
                    output.Append(_outputCustom[i]);
                }

                return output.ToString();
            }
            set
            {
                _outputCustom.Clear();
                if (!String.IsNullOrWhiteSpace(value))
                {
                    // Entries are not trimmed, so "a, b" stores "a" and " b"; blank or null input
                    // just clears the list.
                    String[] sets = value.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    _outputCustom.AddRange(sets);
                }
            }
        }

        /// <summary>
        /// Overwrites the map's InheritOutput and unions this attribute's flags and custom names
        /// into the map's sets. The maps shown here compare custom names case-insensitively, so
        /// names differing only by case merge.
        /// </summary>
        public void AppendOutput(IDataOutputMap map)
        {
            map.InheritOutput = InheritOutput;
            map.OutputData.UnionWith(_outputData);
            map.OutputCustom.UnionWith(_outputCustom);
        }
    }
}
