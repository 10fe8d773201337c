/*
 * Marks a field or property as a key by passing DataKeyType.Friendly to the base attribute.
 */
using System;

namespace Enterprise.Serialization {
   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
   public class FriendlyKeyAttribute : DataKeyAttribute {
      public FriendlyKeyAttribute() : base(DataKeyType.Friendly) { }
   }
}
