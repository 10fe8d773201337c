/*
 * View kind named "image" with a source reference and an aspect; Build reads neither and returns
 * BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("image")]
	public class Image : ViewBase
	{
		#region Properties

		[DataProperty("source")]
		public ResourceReference Source { get; set; }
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
