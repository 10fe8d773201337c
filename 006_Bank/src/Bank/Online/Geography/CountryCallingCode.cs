/*
 * A country calling code entry holding three strings, Digits, Code and Name, each marked with its
 * serialized name.
 */
using Enterprise.Serialization;
namespace Bank.Online.Geography
{
	[ DataRoot("country_code")]
	public partial class CountryCallingCode
	{
		[ DataProperty("digits", DataSet = DataSetType.All)]
		public string Digits { get; set; }

		[ DataProperty("code", DataSet = DataSetType.All)]
		public string Code { get; set; }

		[ DataProperty("name", DataSet = DataSetType.All)]
		public string Name { get; set; }
	}
}
