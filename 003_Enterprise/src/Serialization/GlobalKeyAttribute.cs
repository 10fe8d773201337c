/*
 * Marks a field or property as a key by passing DataKeyType.Global to the base attribute.
 */
using System;

namespace Enterprise.Serialization {
   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
   public class GlobalKeyAttribute : DataKeyAttribute {
      public GlobalKeyAttribute() : base(DataKeyType.Global) { }
   }
}
