using System;

namespace Enterprise.Serialization {
   /// <summary>
   /// Marks a field or property as text content of a data contract; only one may be applied per
   /// member.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
   public sealed class DataTextAttribute : DataSetAttribute {
      public DataTextAttribute() : base() {}

      /// <summary>
      /// The set defaults to Content, so a named member joins content output unless another set is
      /// given.
      /// </summary>
      public DataTextAttribute(string name, DataSetType set = DataSetType.Content) {
         Name = name;
         DataSet = set;
      }
      
      /// <summary>
      /// Gets or sets the displayed order of the element if it is a content property of the data contract.
      /// </summary>
      /// <value>
      /// The order.
      /// </value>
      public int Order { get; set; }

      /// <summary>
      /// Gets or sets the format activity used to convert a value to string.
      /// </summary>
      /// <value>
      /// The format.
      /// </value>
      public string Format { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this element is required.
      /// </summary>
      /// <value>
      /// <c>true</c> if required; otherwise, <c>false</c>.
      /// </value>
      public bool IsRequired { get; set; }

      /// <summary>
      /// Gets or sets the optional value for a data map property. If the property is marked as required, an exception will be thrown in cases where
      /// no value has been assigned. The best practice for usage is to mark the property or field thats exposing this value as Required shouldn't use 
      /// this property.
      /// </summary>
      /// <value>
      /// The value.
      /// </value>
      public DataValue Value { get; set; }
      
      /// <summary>
      /// Gets or sets the name of the enumeration value. This typically impacts the parent division/row but does not mutate that data object reference if the specified data object matches.
      /// By default if there is not another division with the same name as the MapName property, we'll add the value as a new division next to the parent container.
      /// </summary>
      /// <value>
      /// The target name.
      /// </value>
      public string TargetName { get; set; }
   }
}
