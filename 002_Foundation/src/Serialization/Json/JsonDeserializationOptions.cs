/*
 * Holds deserialization options for JSON; Copy returns a new instance that carries over the four
 * inherited settings it assigns.
 */
namespace Foundation.Serialization.Json
{
	public class JsonDeserializationOptions : MapDeserializationOptions
	{
		public JsonDeserializationOptions()
		{
		}

		public override MapDeserializationOptions Copy()
		{
			return new JsonDeserializationOptions()
			{
				AllowDerivedTypes = AllowDerivedTypes,
				ThrowOnUnknown = ThrowOnUnknown,
				Comparison = Comparison,
				TypeResolver = TypeResolver
			};
		}
	}
}
