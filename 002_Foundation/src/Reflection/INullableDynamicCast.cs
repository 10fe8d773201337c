/*
 * Exposes the underlying value type for a nullable dynamic cast.
 */
using System;

namespace Foundation.Reflection {
    public interface INullableDynamicCast
    {
        Type NullableValueType { get; }
    }
}
