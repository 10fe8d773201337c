using System;
using System.Collections.Generic;

namespace Enterprise.Serialization {
   /// <summary>
   /// Class JsonDeserializationOptions.
   /// </summary>
   public class JsonDeserializationOptions {
      /// <summary>
      /// Initializes a new instance of the <see cref="JsonDeserializationOptions" /> class.
      /// </summary>
      public JsonDeserializationOptions() {
         // Defaults are permissive about derived types but strict about unknown keys.
         AllowDerivedTypes = true;
         ThrowOnUnknown = true;
         // Key matching ignores case, so "Id" and "ID" skip the same entry.
         SkipKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Gets or sets a value indicating whether to allow type assignment
      /// to types derived from the stated ContractType.
      /// </summary>
      /// <value><c>true</c> if allow derived types; otherwise, <c>false</c>.</value>
      public bool AllowDerivedTypes { get; set; }
      /// <summary>
      /// Gets or sets a value indicating whether to throw on unknown keys.
      /// </summary>
      /// <value><c>true</c> if throw on unknown; otherwise, <c>false</c>.</value>
      public bool ThrowOnUnknown { get; set; }

      /// <summary>
      /// Gets or sets a hash set of keys which are to be skipped when encountered. 
      /// This is usefull in scenarios where you need to control how the output is consumed via meta tags or other mechanisms.
      /// </summary>
      /// <value>
      /// The skip keys.
      /// </value>
      public HashSet<string> SkipKeys { get; set; }

      /// <summary>
      /// Copies this instance.
      /// </summary>
      /// <returns>JsonDeserializationOptions.</returns>
      public JsonDeserializationOptions Copy() {
         // SkipKeys is carried over in a set of its own, so keys added to the copy stay out of this one.
         return new JsonDeserializationOptions {
            AllowDerivedTypes = AllowDerivedTypes,
            ThrowOnUnknown = ThrowOnUnknown,
            SkipKeys = new HashSet<string>(SkipKeys, StringComparer.OrdinalIgnoreCase)
         };
      }
   }
}
