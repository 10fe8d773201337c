using System;
using System.Collections.Generic;

namespace Enterprise.Serialization {
   /// <summary>
   /// Provides options for use with the <see cref="JsonObject"/> utility.
   /// </summary>
   public class JsonSerializationOptions {
      /// <summary>
      /// Both lists start empty and are never null, so AddRange and callers can use them directly.
      /// </summary>
      private List<DataSetType> _outputData = new List<DataSetType>();
      private List<string> _outputCustom = new List<string>();

      /// <summary>
      /// Gets or sets the format for any raw value output that is supported. Currently only dates are supported by this.
      /// </summary>
      /// <value>
      /// The format.
      /// </value>
      public string Format { get; set; }

      /// <summary>
      /// Gets or sets an explicit cast value on a Type instance to limit what type of output will be formatted. Although reference types
      /// will generally override this value, providing an explict type to your instance of JsonSerializationOptions for a member in your
      /// dataset will ensure that only that type is serialized.
      /// </summary>
      /// <value>
      /// The assignable from.
      /// </value>
      public Type AssignableFrom { get; set; }

      /// <summary>
      /// Gets or sets the emit nulls value that overrides the <see cref="DataFormatAttribute.EmitNulls"/> value on the
      /// type being formatted.
      /// </summary>
      /// <value>
      ///   <c>true</c> if [emit nulls]; otherwise, <c>false</c>.
      /// </value>
      public bool? EmitNulls { get; set; }

      /// <summary>
      /// Gets a list of data enumerations to output when serializing. This can be used in conjunction with
      /// any <see cref="DataOutputAttribute"/> that has an compatible value for <see cref="DataSetType"/>.
      /// </summary>
      /// <value>
      /// The output data.
      /// </value>
      public List<DataSetType> OutputData { get => _outputData; protected set => _outputData = value; }
      /// <summary>
      /// Gets a list of custom (unstracted) data types to output. This can be used in conjunction with
      /// any <see cref="DataOutputAttribute"/> that has a matching value for <see cref="DataOutputAttribute.OutputIfMatch"/>.
      /// </summary>
      /// <value>
      /// The output custom.
      /// </value>
      public List<string> OutputCustom { get => _outputCustom; protected set => _outputCustom = value; }

      /// <summary>
      /// A Type can be passed where options are expected, giving options limited to that type.
      /// </summary>
      public static implicit operator JsonSerializationOptions(Type right) {
         return new JsonSerializationOptions {
            AssignableFrom = right
         };
      }

      /// <summary>
      /// Copies the basics from this set of options ignoring any type based information.
      /// </summary>
      /// <returns>JsonSerializationOptions.</returns>
      public JsonSerializationOptions CopyBasics() {
         // Copies null handling and the output lists only, leaving Format and AssignableFrom
         // unset.
         var output = new JsonSerializationOptions {
            EmitNulls = this.EmitNulls
         };

         // The copy gets lists of its own, so adding to it leaves the source unchanged.
         output.OutputData.AddRange(this.OutputData);
         output.OutputCustom.AddRange(this.OutputCustom);

         return output;
      }
   }
}
