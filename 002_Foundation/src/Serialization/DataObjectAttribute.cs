/*
 * Marks a class, interface or struct as a data object, at most once per type and not passed on to
 * subclasses. Its type-wide settings are plain properties; unless changed, access is All, depth
 * and size are capped at Int32.MaxValue, and names compare ordinally ignoring case.
 */
using System;

namespace Foundation.Serialization
{
    /// <summary>Indicates a class as a data object </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class DataObjectAttribute : Attribute
    {
        public DataObjectAttribute() { }
        public DataObjectAttribute(string name) { Name = name; }
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string TypeField { get; set; }
        public string ItemsField { get; set; } 
        public string ValueMember { get; set; }
        public string ArrayMember { get; set; }
        public string DictionaryMember { get; set; }
        public Type DefaultType { get; set; }
        public Type DefaultCollection { get; set; }
        public Type DefaultDictionary { get; set; }
        /// <summary>
        /// Left at the enum default here, whereas DataAttributeAttribute and DataListAttribute
        /// preset the member-level value in their constructors.
        /// </summary>
        public DataPrimitiveType PrimitiveType { get; set; }
        public EmitValue EmitNull { get; set; }
        public EmitValue EmitDefaultValue { get; set; }
        public DataAccessMode Access { get; set; } = DataAccessMode.All;
        public int MaximumDepth { get; set; } = Int32.MaxValue;
        public long MaximumSize { get; set; } = Int32.MaxValue;
        public StringComparison Comparison { get; set; } = StringComparison.OrdinalIgnoreCase;
    }
}
