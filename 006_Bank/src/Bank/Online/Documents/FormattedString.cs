/*
 * Text with style settings inherited from TextStyles. It is given as literal text, as a catalog
 * and resource name, or as spans, with an optional culture.
 */
using Enterprise.Serialization;
using Bank.Online.Documents.Styles;
using f = Xamarin.Forms;
namespace Bank.Online.Documents
{
	[ DataRoot("string")]
	public partial class FormattedString:TextStyles
	{
		[ DataProperty("text", DataSet = DataSetType.All)]
        public string Text
        { get; set; }
        [ DataProperty("catalog", DataSet = DataSetType.All)]
        public string ResourceCatalog
        { get; set; }
        [ DataProperty("name", DataSet = DataSetType.All)]
        public string ResourceName
        { get; set; }
        [ DataProperty("culture", DataSet = DataSetType.All)]
        public string Culture
        { get; set; }
        [ DataProperty("spans", DataSet = DataSetType.All)]
        public TextSpanCollection Spans
        { get; set; }
        /// <summary>
        /// Null gives null. Any other string, including an empty one, becomes an instance with only
        /// Text set, leaving catalog, name, culture, spans and styles unset.
        /// </summary>
        public static FormattedString Parse(string value)
		{
			if (value == null)
				return null;

			return new FormattedString { Text = value };

		}

		/// <summary>
		/// Lets a plain string be assigned where a FormattedString is expected; a null string stays
		/// null through Parse.
		/// </summary>
		public static implicit operator FormattedString(string value)
		{
			return Parse(value);
		}
	}
}
