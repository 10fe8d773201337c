/*
 * View kind named "list": optional header and footer views, one view used as the item template, a
 * data source, and options for refresh, separators and row sizing. Build reads none of these and
 * returns BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;
using Xamarin.Forms;
using Color = Bank.Online.Documents.Styles.Color;

namespace Bank.Online.Documents.Views
{
	[DataRoot("list")]
	public class ListView : ViewBase
	{
		#region Properties

		[DataProperty("header")]
		public ViewBase Header { get; set; }
		[DataProperty("footer")]
		public ViewBase Footer { get; set; }
		/// <summary>
		/// The template is a single view description, not a list of views.
		/// </summary>
		[DataProperty("template")]
		public ViewBase ItemTemplate { get; set; }
		[DataProperty("source")]
		public IListSource Source { get; set; }
		[DataProperty("pull_to_refresh")]
		public bool? PullToRefresh { get; set; }
		[DataProperty("show_separator")]
		public bool? ShowSeperator { get; set; }
		[DataProperty("separator_color")]
		public Color SeparatorColor { get; set; }
		[DataProperty("uneven_rows")]
		public bool? UnevenRows { get; set; }
		[DataProperty("row_height")]
		public int? RowHeight { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
