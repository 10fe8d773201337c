/*
 * A list of objects with the same three constructors as List<object>, giving JSON array content
 * its own internal type.
 */
using System.Collections;

namespace Enterprise.Serialization {
   internal class JsonContentCollection : System.Collections.Generic.List<object> {
      public JsonContentCollection() : base() {}
      public JsonContentCollection(int capacity) : base(capacity) {}
      public JsonContentCollection(System.Collections.Generic.IEnumerable<object> collection) : base(collection) {}
   }
}
