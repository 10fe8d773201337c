/*
 * Text cell with main and detail formatted strings. Build ignores both and returns
 * BuildUnknownElement's result.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Cells
{
    [DataRoot("text_cell")]
    public class TextCell : CellBase
    {
        [DataProperty("text")]
        public FormattedString Text { get; set; }

        [DataProperty("detail")]
        public FormattedString Detail { get; set; }

        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
