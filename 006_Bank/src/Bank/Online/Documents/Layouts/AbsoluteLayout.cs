/*
 * Declares the layout kind named "absolute"; Build ignores its context and parent and returns
 * whatever BuildUnknownElement yields.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Layouts
{
	[DataRoot("absolute")]
	public class AbsoluteLayout : LayoutBase
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
