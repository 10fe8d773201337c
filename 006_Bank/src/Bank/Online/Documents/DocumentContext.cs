/*
 * Holds the style sheets and resource catalogs that are handed to each component's Build call.
 */
using Bank.Online.Documents.Styles;
namespace Bank.Online.Documents
{
	public partial class DocumentContext 
	{
		public StyleSheetDictionary Styles
		{ get; set; }
		public ResourceCatalogDictionary Resources
		{ get; set; }
	}
}
