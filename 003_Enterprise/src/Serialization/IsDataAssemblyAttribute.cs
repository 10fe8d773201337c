using System;

namespace Enterprise.Serialization {
   /// <summary>
   /// Applied once per assembly and not inherited.
   /// </summary>
   [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
   public sealed class IsDataAssemblyAttribute : Attribute {
      /// <summary>
      /// With no argument the assembly counts as a data assembly.
      /// </summary>
      public IsDataAssemblyAttribute() {
         IsDataAssembly = true;
      }

      /// <summary>
      /// Lets an assembly state explicitly that it holds no data.
      /// </summary>
      public IsDataAssemblyAttribute(bool containsData) {
         IsDataAssembly = containsData;
      }

      /// <summary>
      /// Gets or sets a value indicating whether this assembly is a data store or not.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is data assembly; otherwise, <c>false</c>.
      /// </value>
      public bool IsDataAssembly { get; set; }
   }
}
