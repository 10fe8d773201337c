/*
 * View kind named "web" with a URL and an HTML body, each a resource reference so plain strings
 * convert; Build reads neither and returns BuildUnknownElement's result.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("web")]
	public class WebView : ViewBase
	{
		#region Properties

		[DataProperty("url")]
		public ResourceReference Url { get; set; }
		[DataProperty("html")]
		public ResourceReference Html { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
