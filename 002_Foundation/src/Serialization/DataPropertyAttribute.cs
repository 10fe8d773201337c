/*
 * Marks a property or field as serialized data and holds its per-member settings: name, primitive
 * type, format, order, required flag and emit rules. Unlike DataObjectAttribute, depth defaults to
 * 256 and size to Int64.MaxValue; the Value and Array subclasses preset PrimitiveType.
 */
using System;

namespace Foundation.Serialization
{
    /// <summary>Indicates a data as a primitive source </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DataPropertyAttribute : Attribute, IDataPropertyAttribute
    {
        public DataPropertyAttribute() { }
        public DataPropertyAttribute(string name) { Name = name; }
        public string Name { get; set; }
        public DataPrimitiveType PrimitiveType { get; set; }
        public string Format { get; set; }
        public int Order { get; set; }
        public bool IsRequired { get; set; }
        public EmitValue EmitNull { get; set; }
        public EmitValue EmitDefaultValue { get; set; }
        public DataAccessMode Access { get; set; } = DataAccessMode.All;
        public int MaximumDepth { get; set; } = 256;
        public long MaximumSize { get; set; } = Int64.MaxValue;
    }
}
