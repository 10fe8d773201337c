/*
 * Points at a named entry in a resource catalog, optionally for a culture, and carries literal
 * text in DefaultValue.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents
{
	[DataRoot("resource")]
	public class ResourceReference
	{
		[DataProperty("catalog")]
		public string ResourceCatalog { get; set; }
		[DataProperty("name")]
		public string ResourceName { get; set; }
		[DataProperty("culture")]
		public string Culture { get; set; }

		[DataProperty("value")]
		public string DefaultValue { get; set; }

		/// <summary>
		/// Only null gives null; any other string, even blank, becomes a reference whose
		/// DefaultValue is that text, with catalog, name and culture left null.
		/// </summary>
		public static ResourceReference Parse(string value)
		{
			if (value == null)
			{
				return (null);
			}

			return (new ResourceReference { DefaultValue = value });
		}

		/// <summary>
		/// Lets a plain string stand where a reference is expected, e.g. assigning "hello" gives
		/// DefaultValue "hello".
		/// </summary>
		public static implicit operator ResourceReference(string value) => Parse(value);
	}
}
