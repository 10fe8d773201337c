/*
 * Marks a class, interface, struct, field or property as a dynamic data enumeration, recording its
 * data set and optionally the sets it outputs.
 */
using System;

namespace Enterprise.Serialization {
   [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple = false)]
   public class DynamicDataEnumerationAttribute : DataOutputAttribute {
      public DynamicDataEnumerationAttribute(DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) {
         DataSet = partOf;
         // Inherit leaves OutputSets untouched, so only an explicit value overrides it.
         if (output != DataSetType.Inherit) {
            OutputSets = output;
         }
      }
   }
}
