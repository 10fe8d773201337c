/*
 * Entry cell carrying a label with its text style, the entered text and a placeholder, all as
 * formatted strings.
 */
using Bank.Online.Documents.Styles;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Cells
{
    [DataRoot("entry_cell")]
    public class EntryCell : CellBase
    {
        [DataProperty("label")]
        public FormattedString Label { get; set; }

        [DataProperty("label_style")]
        public TextStyles LabelStyle { get; set; }

        [DataProperty("text")]
        public FormattedString Text { get; set; }

        [DataProperty("placeholder")]
        public FormattedString Placeholder { get; set; }

        /// <summary>
        /// Ignores context, parent and every property here and returns the base BuildUnknownElement
        /// result.
        /// </summary>
        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
