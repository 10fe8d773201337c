/*
 * A run of text that carries its own text styles through TextStyles, plus catalog, name and
 * culture keys that match ResourceReference's data names.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;

namespace Bank.Online.Documents
{
	[DataRoot("span")]
	public class TextSpan : TextStyles
	{
		public TextSpan() { }
		public TextSpan(string text) { Text = text; }

		[DataProperty("text")]
		public string Text { get; set; }

		[DataProperty("catalog")]
		public string ResourceCatalog { get; set; }
		[DataProperty("name")]
		public string ResourceName { get; set; }
		[DataProperty("culture")]
		public string Culture { get; set; }
	}
}
