using Enterprise.Serialization;
namespace Bank.Online.Geography
{
	[ DataRoot("country_code")]
	public partial class CountryCallingCode
	{
		/// <summary>
		/// All three are plain strings, so leading zeros and plus signs are preserved.
		/// </summary>
		[ DataProperty("digits", Set = DataSetType.All)]
		public string Digits { get; set; }

		[ DataProperty("code", Set = DataSetType.All)]
		public string Code { get; set; }

		[ DataProperty("name", Set = DataSetType.All)]
		public string Name { get; set; }
	}
}
