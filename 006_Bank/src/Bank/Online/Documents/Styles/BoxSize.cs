/*
 * Optional height and width as decimals; either may be null on its own.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("box_size")]
	public class BoxSize
	{
		[DataProperty("height")]
		public decimal? Height { get; set; }
		[DataProperty("width")]
		public decimal? Width { get; set; }
	}
}
