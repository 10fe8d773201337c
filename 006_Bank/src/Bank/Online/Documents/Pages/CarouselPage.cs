/*
 * Page kind named "carousel"; Build ignores context and parent and returns BuildUnknownElement's
 * result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Pages
{
	[DataRoot("carousel")]
	public class CarouselPage : PageBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion

	}
}
