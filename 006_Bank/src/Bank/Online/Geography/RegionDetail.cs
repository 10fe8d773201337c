/*
 * A region with an id, name, type, its RegionCodes and a locked flag; ToString prefers the name
 * and falls back to the codes.
 */
using System;
using Enterprise.Serialization;
namespace Bank.Online.Geography
{
	[ DataRoot("region")]
    public partial class RegionDetail
    {
		[ DataAttribute("id", DataSet = DataSetType.All)]
        public string Id
        { get; protected internal set; }

		[ DataProperty("name", DataSet = DataSetType.All)]
        public string Name
        { get; protected internal set; }

		[ DataProperty("type", DataSet = DataSetType.All)]
        public string Type
        { get; protected internal set; }

		[ DataProperty("codes", DataSet = DataSetType.All)]
        public RegionCodes Codes
        { get; protected internal set; }
		[ DataProperty("locked", DataSet = DataSetType.All)]
		public bool IsLocked
		{ get; set; }
		/// <summary>
		/// Name wins if it has non-whitespace text. Otherwise the result comes from
		/// Codes.ToString(), which can itself be null, and it is null when Codes is null.
		/// </summary>
		public override string ToString()
		{
			if (!string.IsNullOrWhiteSpace(Name))
				return Name;

			return Codes?.ToString();
		}
	}
}
