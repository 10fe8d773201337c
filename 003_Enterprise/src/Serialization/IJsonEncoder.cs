namespace Enterprise.Serialization
{
	/// <summary>
	/// Describes a required interface to be implemented by a class whom encodes values
	/// to the JSON output specification and deserializes them again.
	/// </summary>
  public interface IJsonEncoder
  {
		/// <summary>
		/// Encodes a string as a JSON-compatible string.
		/// </summary>
		/// <param name="value">The <see cref="string"/> to encode as a JSON-string.</param>
		/// <returns>Returns a string that contains the JSON represnetation of the value.</returns>
    string Encode( string value );

		/// <summary>
		/// Deserializes a string including a type that has been serialized in a bidirectional mode where both the data and type
		/// are preserved and mappable onto a defined .NET type.
		/// </summary>
		/// <param name="value">The value to deserialize.</param>
		/// <returns>Returns an object of type specifier.</returns>
    object Deserialize( string value );
  }
}
