/*
 * Holds one placement in a grid: the single view to show and the cell it sits in.
 */
using Bank.Online.Documents.Views;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
	[DataRoot("grid_entry")]
	public class GridEntry
	{
		[DataProperty("content")]
		public ViewBase Content { get; set; }

		/// <summary>
		/// Row, column and both spans are nullable, so a document may omit any of them; no bounds
		/// or sign check is made here.
		/// </summary>
		[DataProperty("row")]
		public int? Row { get; set; }
		[DataProperty("column")]
		public int? Column { get; set; }
		[DataProperty("row_span")]
		public int? RowSpan { get; set; }
		[DataProperty("column_span")]
		public int? ColumnSpan { get; set; }
	}
}
