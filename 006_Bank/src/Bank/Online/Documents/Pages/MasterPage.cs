/*
 * Page kind named "master"; Build ignores context and parent and returns BuildUnknownElement's
 * result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Pages
{
	[DataRoot("master")]
	public class MasterPage : PageBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
