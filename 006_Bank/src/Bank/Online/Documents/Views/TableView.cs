/*
 * View kind named "table"; Build ignores context and parent and returns BuildUnknownElement's
 * result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("table")]
	public class TableView : ViewBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
