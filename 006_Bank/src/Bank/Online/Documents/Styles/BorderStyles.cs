/*
 * Border settings: a color, a decimal width and a whole-number radius, each null when the document
 * omits it.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("border_styles")]
	public class BorderStyles
	{
		[DataProperty("color")]
		public Color Color { get; set; }
		[DataProperty("width")]
		public decimal? Width { get; set; }
		[DataProperty("radius")]
		public int? Radius { get; set; }
	}
}
