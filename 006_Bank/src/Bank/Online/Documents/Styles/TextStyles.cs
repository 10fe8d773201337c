/*
 * Text appearance settings: colors, font, size, weight, slant, alignment and line breaking, all
 * optional.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("text_styles")]
	public class TextStyles
	{
		[DataProperty("color")]
		public Color TextColor { get; set; }
		[DataProperty("font")]
		public string Font { get; set; }
		/// <summary>
		/// Size is kept as raw text, not a number, unlike the decimal sizes elsewhere in the
		/// styles.
		/// </summary>
		[DataProperty("size")]
		public string Size { get; set; }

		[DataProperty("highlight")]
		public Color HighlightColor { get; set; }

		[DataProperty("bold")]
		public bool? Bold { get; set; }
		[DataProperty("italic")]
		public bool? Italic { get; set; }

		/// <summary>
		/// Horizontal and vertical alignment share one type but are set independently.
		/// </summary>
		[DataProperty("align")]
		public TextAlignment? HorizontalAlignment { get; set; }
		[DataProperty("vertical_align")]
		public TextAlignment? VerticalAlignment { get; set; }
		[DataProperty("line_break")]
		public LineBreakMode? LineBreak { get; set; }
	}
}
