/*
 * Three optional decimal axes, used by style sheets for anchor, rotation and translation.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("coordinates")]
	public class Coordinates
	{
		[DataProperty("x")]
		public decimal? X { get; set; }
		[DataProperty("y")]
		public decimal? Y { get; set; }
		[DataProperty("z")]
		public decimal? Z { get; set; }
	}
}
