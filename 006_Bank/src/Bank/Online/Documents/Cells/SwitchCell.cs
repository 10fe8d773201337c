/*
 * Switch cell with a nullable on state and a formatted text. Build returns BuildUnknownElement's
 * result, whatever the state.
 */
using Enterprise.Serialization;
using System;

namespace Bank.Online.Documents.Cells
{
    [DataRoot("switch_cell")]
    public class SwitchCell : CellBase
    {
        [DataProperty("on")]
        public Boolean? On { get; set; }

        [DataProperty("text", DataSetType.Key)]
        public FormattedString Text { get; set; }

        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }
    }
}
