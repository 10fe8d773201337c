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

		[ DataProperty("id", Set = DataSetType.All)]
        public string Id
        { get; set; }

		/// <summary>
		/// Bindings, Style and Gestures may all be null; Build implementations must allow for that.
		/// </summary>
		[ DataProperty("bindings", Set = DataSetType.All)]
        public DataBindingCollection Bindings
        { get; set; }

		[ DataProperty("style", Set = DataSetType.All)]
        public Styles.StyleSheet Style
        { get; set; }

		[ DataProperty("gestures", Set = DataSetType.All)]
        public GestureCollection Gestures
        { get; set; }
	}
}
