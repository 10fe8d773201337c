/*
 * Pairs an optional size with an optional style sheet for one grid lane.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
	[DataRoot("grid_lane")]
	public class GridLane
	{
		[DataProperty("size")]
		public SizeDefinition Size { get; set; }
		[DataProperty("styles")]
		public StyleSheet Styles { get; set; }
	}
}
