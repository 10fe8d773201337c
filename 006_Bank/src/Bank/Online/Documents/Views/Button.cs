/*
 * View kind named "button" with text, an image reference and an image aspect; Build reads none of
 * them and returns BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("button")]
	public class Button : ViewBase
	{
		#region Properties

		[DataProperty("text")]
		public FormattedString Text { get; set; }
		[DataProperty("image")]
		public ResourceReference Image { get; set; }
		[DataProperty("aspect")]
		public ImageAspect? Aspect { get; set; }

		#endregion

		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
