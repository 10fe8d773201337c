/*
 * Scroll layout that wraps a single ViewBase content with an optional orientation. Build ignores
 * both and returns BuildUnknownElement's result.
 */
using Bank.Online.Documents.Styles;
using Bank.Online.Documents.Views;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
    [DataRoot("scroll")]
    public class ScrollLayout : LayoutBase
    {
        [DataProperty("content", DataSetType.Key)]
        public ViewBase Content { get; set; }

        [DataProperty("orientation")]
        public Orientation? Orientation { get; set; }

        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
