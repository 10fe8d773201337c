using System;

namespace Enterprise.Serialization {
   /// <summary>
   /// Marks a list field or property; only one may be applied per member.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
   public class DynamicDataListAttribute : DataOutputAttribute {
      public DynamicDataListAttribute(DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) {
         DataSet = partOf;
         // Inherit leaves OutputSets untouched, so only an explicit set replaces it.
         if (output != DataSetType.Inherit) {
            OutputSets = output;
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="DynamicDataListAttribute" /> class.
      /// </summary>
      /// <param name="name">The named identifier used when formatting this output to textual files.</param>
      /// <param name="output">The data set that this data object produces. By default, data written by this attribute is not output but instead
      /// only used for state information about the data being written.</param>
      public DynamicDataListAttribute(string name, DataSetType partOf = DataSetType.Content, DataSetType output = DataSetType.Inherit) : this(partOf, output) {
         // Chains to the set-only constructor first, so DataSet and OutputSets are assigned before
         // the name.
         Name = name;
      }
   }
}
