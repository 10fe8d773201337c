namespace Enterprise.Serialization
{
  /// <summary>
  /// Produces a string that can be parsed back, using the given format.
  /// </summary>
  public interface IParsableString
  {
    string ToParsableString( string format );
  }

  /// <summary>
  ///   Provides an interface for encoding a string into a JSON-compatible format that will survive round-trip
  ///   coding.
  /// </summary>
  public interface IJsonStringEncoder
  {
    /// <summary>
    /// Encode and Decode are expected to round-trip, so Decode(Encode(s)) returns s.
    /// </summary>
    string Encode( string value );

    string Decode( string value );
  }
}
