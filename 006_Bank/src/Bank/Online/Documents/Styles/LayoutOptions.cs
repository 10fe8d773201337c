/*
 * An optional alignment and an optional expands flag, used by style sheets for horizontal and
 * vertical placement.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("layout_options")]
	public class LayoutOptions
	{
		[DataProperty("alignment")]
		public LayoutAlignment? Alignment { get; set; }
		[DataProperty("expands")]
		public bool? Expands { get; set; }
	}
}
