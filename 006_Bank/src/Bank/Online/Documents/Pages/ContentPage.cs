/*
 * Page kind named "content" that holds one root view; Build reads neither Content, context nor
 * parent and returns BuildUnknownElement's result.
 */
using Bank.Online.Documents.Views;
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Pages
{
	[DataRoot("content")]
	public class ContentPage : PageBase
	{
		#region Properties

		[DataProperty("content")]
		public ViewBase Content { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
