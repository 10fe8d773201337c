/*
 * Stack layout with an optional orientation and spacing and a list of child views. Build returns
 * BuildUnknownElement's result without using them.
 */
using Bank.Online.Documents.Styles;
using Bank.Online.Documents.Views;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
    [DataRoot("stack")]
    public class StackLayout : LayoutBase
    {
        [DataProperty("orientation")]
        public Orientation? Orientation { get; set; }

        [DataProperty("spacing")]
        public decimal? Spacing { get; set; }

        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }

        /// <summary>
        /// Starts as an empty ViewCollection, so children can be added to a new stack without a
        /// null check.
        /// </summary>
        [DataProperty("children", DataSetType.Key)]
        public ViewCollection Children { get; set; } = new ViewCollection();
    }
}
