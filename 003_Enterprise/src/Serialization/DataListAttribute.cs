/*
 * Attribute for a list-valued field or property, giving the list's name or item type, namespace,
 * format, order, required flag and DataValue conversion. It can be applied several times to one
 * member, for example once per item type.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class DataListAttribute : DataOutputAttribute
    {
        public DataListAttribute()
        {
        }

        public DataListAttribute(String name, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) :
            this(name, null, partOf, output)
        {
        }

        public DataListAttribute(Type type, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) :
            this(null, type, partOf, output)
        {
        }

        /// <summary>
        /// Every constructor except the parameterless one ends here, so they all set IgnoreAfter to
        /// 256. The parameterless constructor leaves it at 0.
        /// </summary>
        public DataListAttribute(String name, Type type, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit)
        {
            this.Name = name;
            this.Type = type;
            this.IgnoreAfter = 256;
            base.DataSet = partOf;
            // Inherit leaves the output list empty, which the output flag getters treat as "all
            // sets".
            if(output != DataSetType.Inherit)
                base.OutputSets = output;

        }

        public String Namespace { get; set; }

        public Type Type { get; set; }

        public String Format { get; set; }

        public Int32 Order { get; set; }

        public Int32 IgnoreAfter { get; set; }

        public Boolean IsRequired { get; set; }

        public DataValue Value { get; set; }

        public String TargetName { get; set; }
    }
}
