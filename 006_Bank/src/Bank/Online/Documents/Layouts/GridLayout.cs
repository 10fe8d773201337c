/*
 * Grid layout with optional row and column spacing, child entries and row and column lane lists.
 */
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
    [DataRoot("grid")]
    public class GridLayout : LayoutBase
    {
        [DataProperty("row_spacing")]
        public decimal? RowSpacing { get; set; }

        [DataProperty("column_spacing")]
        public decimal? ColumnSpacing { get; set; }

        /// <summary>
        /// Returns BuildUnknownElement's result without reading spacing, rows, columns or children.
        /// </summary>
        public override Xamarin.Forms.Element Build(DocumentContext context, DocumentComponent parent = null)
        {
            return base.BuildUnknownElement();
        }

        /// <summary>
        /// Children, rows and columns start as empty collections, so a new grid never exposes them
        /// as null. Columns are serialized under "column".
        /// </summary>
        [DataProperty("children", DataSetType.Key)]
        public GridEntryCollection Children { get; set; } = new GridEntryCollection();

        [DataProperty("rows", DataSetType.Key)]
        public GridLaneCollection Rows { get; set; } = new GridLaneCollection();

        [DataProperty("column", DataSetType.Key)]
        public GridLaneCollection Columns { get; set; } = new GridLaneCollection();
    }
}
