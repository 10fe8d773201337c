/*
 * Marks a property or field as a list: a DataPropertyAttribute whose PrimitiveType both
 * constructors set to Array, with an optional name.
 */
using System;

namespace Foundation.Serialization
{
    /// <summary>Indicates a data as a list source </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class DataListAttribute : DataPropertyAttribute
    {
        public DataListAttribute() : this(null) { }
        public DataListAttribute(string name) : base(name) { PrimitiveType = DataPrimitiveType.Array; }
    }
}
