/*
 * Marks a property or field as a data attribute: a DataPropertyAttribute whose PrimitiveType both
 * constructors fix to Value, with an optional name.
 */
using System;
namespace Foundation.Serialization
{
    /// <summary>Indicates a data as an attribute source </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DataAttributeAttribute : DataPropertyAttribute
    {
        public DataAttributeAttribute() : this(null) { }
        public DataAttributeAttribute(string name) : base(name) { PrimitiveType = DataPrimitiveType.Value; }
    }
}
