namespace Enterprise.Serialization {
   /// <summary>
   /// Created only inside this assembly through the internal constructor.
   /// </summary>
   public class DataTextMap : DataBaseMap {
      internal DataTextMap() {}

      /// <summary>
      /// Gets or sets a value indicating whether to output this content as a CDATA section.
      /// </summary>
      public bool AsCDataSection { get; set; }      
   }
}
