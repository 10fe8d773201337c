/*
 * Runtime conversion helper for the type exposed as TypeInfo: explicit casts to a requested result
 * type, implicit casts, and string parsing with an optional format and IFormatProvider. Every cast
 * and parse has a Try form that returns a bool with an out result. IsPrimitive and IsParsable are
 * flags describing the type.
 */
using System;

namespace Foundation.Reflection {
    public interface IDynamicCast
    {
        Type TypeInfo { get; }
        bool IsPrimitive { get; }
        bool IsParsable { get; }
        object ExplicitCast(object value, Type resultType);
        bool TryExplicitCast(object value,Type resultType,out object result);
        object ImplicitCast(object value);
        bool TryImplicitCast(object value,out object result);
        object Parse(string value);
        object Parse(string value, string format);
        object Parse(string value, IFormatProvider provider);
        object Parse(string value, string format, IFormatProvider provider);
        bool TryParse(string value, out object result);
        bool TryParse(string value, string format, out object result);
        bool TryParse(string value, IFormatProvider provider, out object result);
        bool TryParse(string value, string format, IFormatProvider provider, out object result);
    }
}
