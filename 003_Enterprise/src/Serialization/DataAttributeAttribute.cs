/*
 * Marks a field or property to serialize as a data attribute, with a name, data set, format,
 * order, required flag and a DataValue rule for how the value is emitted.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DataAttributeAttribute : DataSetAttribute
    {
        public DataAttributeAttribute()
        {
        }

        /// <summary>
        /// The named constructor sets Name and data set together; the parameterless one leaves Name
        /// null and the data set at the base default of Content.
        /// </summary>
        public DataAttributeAttribute(String name, DataSetType type = DataSetType.Content)
        {
            this.Name = name;
            base.DataSet = type;
        }

        public String Format { get; set; }

        public Int32 Order { get; set; }

        public Boolean IsRequired { get; set; }

        public DataValue Value { get; set; }

        public String TargetName { get; set; }
    }
}
