/*
 * Menu kind that takes every ListView property and again returns BuildUnknownElement's result from
 * Build.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Views
{
	[DataRoot("menu")]
	public class MenuView : ListView
	{
		#region Build

		public override Element Build(DocumentContext context, DocumentComponent parent = null)
		{
			return BuildUnknownElement();
		}

		#endregion
	}
}
