/*
 * View kind named "box"; Build ignores context and parent and returns BuildUnknownElement's
 * result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("box")]
	public class BoxView : ViewBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
