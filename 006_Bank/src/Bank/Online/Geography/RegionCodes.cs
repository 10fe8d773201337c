/*
 * A region's codes in several schemes, all strings, with ToString picking one of them to show.
 */
using Enterprise.Serialization;
namespace Bank.Online.Geography
{
	[ DataRoot("codes")]
    public partial class RegionCodes
    {
		[ DataAttribute("iso", DataSet = DataSetType.All)]
        public string ISO
        { get; set; }
		[ DataAttribute("iso_long", DataSet = DataSetType.All)]
        public string ISOLong
        { get; set; }
		[ DataAttribute("iso_numeric", DataSet = DataSetType.All)]
        public string ISONumeric
        { get; set; }
		[ DataAttribute("ansi", DataSet = DataSetType.All)]
        public string ANSI
        { get; set; }
		[ DataAttribute("domestic", DataSet = DataSetType.All)]
        public string Domestic
        { get; set; }

		/// <summary>
		/// Returns the first code that is not null, empty or whitespace, in the order ISO, ISOLong,
		/// ANSI, Domestic, ISONumeric, and null if none qualifies. ISONumeric is checked last, even
		/// though it is declared third. For example, ISO " " with ANSI "X" gives "X".
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrWhiteSpace(ISO))
				return ISO;

			if (!string.IsNullOrWhiteSpace(ISOLong))
				return ISOLong;

			if (!string.IsNullOrWhiteSpace(ANSI))
				return ANSI;

			if (!string.IsNullOrWhiteSpace(Domestic))
				return Domestic;

			if (!string.IsNullOrWhiteSpace(ISONumeric))
				return ISONumeric;

			return null;
		}
    }
}
