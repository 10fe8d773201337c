/*
 * Base for the page kinds, adding a title and an icon reference to DocumentComponent; each page
 * kind here overrides Build.
 */
using Enterprise.Serialization;
using Xamarin.Forms;

namespace Bank.Online.Documents.Pages
{
	public abstract class PageBase : DocumentComponent
	{
		#region Properties

		[DataProperty("title")]
		public FormattedString Title { get; set; }
		[DataProperty("icon")]
		public ResourceReference Icon { get; set; }

		#endregion
	}
}
