/*
 * An Ack response that carries a document: a root component, further child components, and the
 * style sheets and resource catalogs.
 */
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Documents.Styles;
using f = Xamarin.Forms;
namespace Bank.Online.Documents
{
	[DataRoot("response")]
	public partial class DocumentResponse:Ack
	{
		/// <summary>
		/// Content, Children, Styles and Resources have protected internal setters, so only this
		/// assembly or subclasses can assign them.
		/// </summary>
		[ DataProperty("content", DataSet = DataSetType.All)]
        public DocumentComponent Content
        { get; protected internal set; }
		[ DataProperty("children", DataSet = DataSetType.All)]
        public DocumentCollection Children
        { get; protected internal set; }
        /// <summary>
        /// Styles and Resources have the same types as the DocumentContext properties, so they can
        /// be assigned across directly.
        /// </summary>
        [ DataProperty("styles", DataSet = DataSetType.All)]
        public StyleSheetDictionary Styles
        { get; protected internal set; }
        [ DataProperty("resources", DataSet = DataSetType.All)]
        public ResourceCatalogDictionary Resources
        { get; protected internal set; }

    }
}
