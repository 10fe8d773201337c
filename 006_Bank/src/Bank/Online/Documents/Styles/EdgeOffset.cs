/*
 * Spacing on four edges plus a Default value, each nullable; this class only stores them and does
 * not combine Default with the individual sides.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("edge_offset")]
	public class EdgeOffset
	{
		[DataProperty("default")]
		public decimal? Default { get; set; }

		[DataProperty("left")]
		public decimal? Left { get; set; }
		[DataProperty("right")]
		public decimal? Right { get; set; }

		[DataProperty("top")]
		public decimal? Top { get; set; }
		[DataProperty("bottom")]
		public decimal? Bottom { get; set; }
	}
}
