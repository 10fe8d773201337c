/*
 * Attribute with no state, allowed at most once on a field or property.
 */
using System;

namespace Enterprise.Serialization {
   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
   public sealed class IgnoreDataAttribute : Attribute {
      public IgnoreDataAttribute() { }
   }
}
