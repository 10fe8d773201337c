/*
 * Serialization settings read from a property attribute. IPropertyMap exposes the same settings
 * alongside the reflection details.
 */
namespace Foundation.Serialization
{
    public interface IDataPropertyAttribute
    {
        string Name { get; }
        DataPrimitiveType PrimitiveType { get; }

        string Format { get; }
        int Order { get; }
        int MaximumDepth { get; }
        long MaximumSize { get; }

        bool IsRequired { get; }
        EmitValue EmitNull { get; }
        EmitValue EmitDefaultValue { get; }

        DataAccessMode Access { get; }
    }
}
