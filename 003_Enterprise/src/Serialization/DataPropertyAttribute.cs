/*
 * Attribute for a scalar property or field written as a data property, with namespace, format,
 * order, an IgnoreAfter limit and a required flag, plus the output selection from its base.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DataPropertyAttribute : DataOutputAttribute
    {
        public DataPropertyAttribute()
        {
        }

        /// <summary>
        /// Sets IgnoreAfter to 256 only here; the parameterless constructor leaves it at 0. An
        /// include of Inherit leaves the output list empty.
        /// </summary>
        public DataPropertyAttribute(String name, DataSetType type = DataSetType.Content, DataSetType include = DataSetType.Inherit)
        {
            this.Name = name;
            this.IgnoreAfter = 256;
            base.DataSet = type;
            if(include != DataSetType.Inherit)
                base.OutputSets = include;
        }

        public String Namespace { get; set; }

        public String Format { get; set; }

        public Int32 Order { get; set; }

        public Int32 IgnoreAfter { get; set; }

        public Boolean IsRequired { get; set; }
    }
}
