/*
 * Attribute placed on a type or member to describe how one item type is named and emitted inside
 * an enumeration. The same target can carry several instances, for example one per allowed item
 * type.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class DataEnumerationAttribute : DataOutputAttribute
    {
        public DataEnumerationAttribute()
        {
        }

        /// <summary>
        /// The name-only and type-only constructors both chain to the full constructor with the
        /// missing argument null.
        /// </summary>
        public DataEnumerationAttribute(String name, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) :
            this(name, null, partOf, output)
        {
        }

        public DataEnumerationAttribute(Type type, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) :
            this(null, type, partOf, output)
        {
        }

        public DataEnumerationAttribute(String name, Type type, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit)
        {
            this.Name = name;
            this.Type = type;
            base.DataSet = partOf;
            // Passing Inherit leaves the output list empty. An empty list makes OutputContent,
            // OutputHeaders and OutputVerbose all read true.
            if(output != DataSetType.Inherit)
                base.OutputSets = output;
        }

        public String Namespace { get; set; }

        /// <summary>
        /// The item type this entry applies to; null when only a name is given.
        /// </summary>
        public Type Type { get; set; }

        public String Format { get; set; }

        public Int32 Order { get; set; }

        public Boolean IsRequired { get; set; }

        public DataValue Value { get; set; }

        public String TargetName { get; set; }
    }
}
