/*
 * Declares the layout kind named "frame"; Build ignores its context and parent and returns
 * whatever BuildUnknownElement yields.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Layouts
{
	[DataRoot("frame")]
	public class FrameLayout : LayoutBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
