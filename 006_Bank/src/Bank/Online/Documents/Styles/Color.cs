/*
 * A color given by name or by components, either r, g and b or hue, luminosity and saturation;
 * nothing here checks ranges or stops both forms being set. Strings convert implicitly into a
 * named color.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("color")]
	public class Color
	{
		[DataProperty("name")]
		public string Name { get; set; }

		[DataProperty("r")]
		public decimal? Red { get; set; }
		[DataProperty("g")]
		public decimal? Green { get; set; }
		[DataProperty("b")]
		public decimal? Blue { get; set; }

		[DataProperty("hue")]
		public decimal? Hue { get; set; }
		[DataProperty("luminosity")]
		public decimal? Luminosity { get; set; }
		[DataProperty("saturation")]
		public decimal? Saturation { get; set; }

		///////////////////////////////////////////////////////////////////////

		public static implicit operator Color(string value) => Parse(value);

		///////////////////////////////////////////////////////////////////////

		private static Color Parse(string value)
		{
			// Null, empty or whitespace-only text gives no color, so assigning " " to a Color
			// property leaves it null.
			if (string.IsNullOrWhiteSpace(value))
			{
				return (null);
			}

			// The text is kept untrimmed as Name and every component stays null; e.g. "red" yields
			// Name "red" with no r, g or b.
			return (new Color { Name = value });
		}
	}
}
