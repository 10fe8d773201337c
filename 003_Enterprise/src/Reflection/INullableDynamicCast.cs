/*
 * Interface exposing a single read-only Type, NullableValueType.
 */
using System;

namespace Enterprise.Reflection
{
  public interface INullableDynamicCast
  {
    Type NullableValueType { get; }
  }
}
