using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Bank.Online.Documents.Gestures;
using g = Xamarin.Forms;
namespace Bank.Online.Documents
{
	public abstract partial class DocumentComponent
	{
		/// <summary>
		/// Each component builds its own Xamarin.Forms element. The parent is null for the root.
		/// </summary>
		public abstract g.Element Build(DocumentContext context, DocumentComponent parent = null);

		/// <summary>
		/// The element for a component this client cannot render: an empty view that keeps the
		/// component's id, so the rest of the document still builds around it.
		/// </summary>
		protected g.Element BuildUnknownElement()
		{
			return new g.ContentView { AutomationId = Id };
		}

		[ DataProperty("id", DataSet = DataSetType.All)]
        public string Id
        { get; set; }

		/// <summary>
		/// Bindings, Style and Gestures may all be null; Build implementations must allow for that.
		/// </summary>
		[ DataProperty("bindings", DataSet = DataSetType.All)]
        public DataBindingCollection Bindings
        { get; set; }

		[ DataProperty("style", DataSet = DataSetType.All)]
        public Styles.StyleSheet Style
        { get; set; }

		[ DataProperty("gestures", DataSet = DataSetType.All)]
        public GestureCollection Gestures
        { get; set; }
	}
}
