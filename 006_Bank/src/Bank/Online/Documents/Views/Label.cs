/*
 * View kind named "label" with one text value; Build ignores it and returns BuildUnknownElement's
 * result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("label")]
	public class Label : ViewBase
	{
		#region Properties

		[DataProperty("text")]
		public FormattedString Text { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
