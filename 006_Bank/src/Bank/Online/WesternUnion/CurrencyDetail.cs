using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
	/// <summary>
	/// Lookup matches codes case-insensitively and returns the first match, so with duplicate codes
	/// the later entries are never found.
	/// </summary>
	[DataRoot("currencies")]
	public class CurrencyCollection : List<CurrencyDetail>
	{
		public CurrencyCollection() { }
		
		public CurrencyCollection(int capacity) : base(capacity) { }
		
		public CurrencyCollection(IEnumerable<CurrencyDetail> collection) : base(collection) { }

		// METHODS

		public CurrencyDetail Lookup(String code) {

			// A null or empty code never matches, even an entry whose Code is empty.
			if (String.IsNullOrEmpty(code)) {

				return null;
			}

			for (Int32 i = 0; i < Count; i++) {

				if (String.Compare(this[i].Code, code, StringComparison.OrdinalIgnoreCase) == 0) {

					return this[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Falls back to the first entry when there is no match. The result is null only when the
		/// collection is empty.
		/// </summary>
		internal CurrencyDetail LookupOrDefault(String code) {

			CurrencyDetail result = Lookup(code);

			if (result == null && Count > 0) {

				result = this[0];
			}

			return result;
		}

	}

	[DataRoot("currency")]
	public class CurrencyDetail
	{

		// PROPERTIES

		public static CurrencyDetail Default {
			get {
                // A new instance is built on every read, so changes made by a caller never leak
                // into the next Default.
                CurrencyDetail def = new CurrencyDetail();

                def.Code = "USD";
                def.UnitScale = 2;
                def.PrefixFormat = "$";
                def.Name = "United States Dollar";
                def.MajorUnit = "Dollar";
                def.MajorUnitPlural = "Dollars";
                def.MinorUnit = "Cent";
                def.MinorUnitPlural = "Cents";

                return def;
			}
		}

		/// <summary>
		/// Gets the three letter ISO 4217 currency code
		/// </summary>
		[DataAttribute("code", DataSetType.Out)]
		public String Code { get; set; }

		/// <summary>
		/// Gets the english name of the currency
		/// </summary>
		[DataAttribute("name", DataSetType.Out)]
		public String Name { get; set; }

		/// <summary>
		/// Gets unit scale, scale is the number of digits to the right of the unit decimal
		/// </summary>
		[DataAttribute("scale", DataSetType.Out)]
		public Int32 UnitScale { get; set; }

		/// <summary>
		/// Gets is fixed rate, whether the currency has a fixed exchange rate
		/// </summary>
		[DataAttribute("is_fixed_rate", DataSetType.Out)]
		public Boolean? IsFixedRate { get; set; }

		/// <summary>
		/// Gets the amount format
		/// </summary>
		[DataAttribute("format", DataSetType.Out)]
		public String Format { get; set; }

		/// <summary>
		/// Gets the major unit prefix format specifier
		/// </summary>
		[DataAttribute("prefix_format", DataSetType.Out)]
		public String PrefixFormat { get; set; }

		/// <summary>
		/// Gets the major unit suffix format specifier
		/// </summary>
		[DataAttribute("suffix_format", DataSetType.Out)]
		public String SuffixFormat { get; set; }

		/// <summary>
		/// Gets the major unit
		/// </summary>
		[DataAttribute("major_unit", DataSetType.Out)]
		public String MajorUnit { get; set; }

		/// <summary>
		/// Gets the minor unit (amount * 1 / scale)
		/// </summary>
		[DataAttribute("minor_unit", DataSetType.Out)]
		public String MinorUnit { get; set; }

		/// <summary>
		/// Gets the major unit plural
		/// </summary>
		[DataAttribute("major_unit_plural", DataSetType.Out)]
		public String MajorUnitPlural { get; set; }

		/// <summary>
		/// Gets the minor unit plural
		/// </summary>
		[DataAttribute("minor_unit_plural", DataSetType.Out)]
		public String MinorUnitPlural { get; set; }

		/// <summary>
		/// Gets the minimum amount to deliver in this currency
		/// </summary>
		[DataAttribute("minimum_amount", DataSetType.Out)]
		public Decimal MinimumAmount { get; set; }

		/// <summary>
		/// Gets the maximum amount to deliver in this currency
		/// </summary>
		[DataAttribute("maximum_amount", DataSetType.Out)]
		public Decimal MaximumAmount { get; set; }

		/// <summary>
		/// Gets the rounding method to apply on amounts when sending, receiving and exchange
		/// </summary>
		[DataProperty("rounding_style", DataSetType.Out, DataSetType.In)]
		public CurrencyRounding RoundingStyle { get; set; }

		/// <summary>
		/// Gets rounding denomination, if this is for example 0.00875, amounts should be rounded down
		/// to the nearest 0.00875 prior to transfer
		/// </summary>
		[DataAttribute("rounding_denomination", DataSetType.Out)]
		public Decimal? RoundingDenomination { get; set; }

		// METHODS

		public String ToString(Decimal? amount) {

			// A missing amount formats to null rather than an empty string.
			if (!amount.HasValue) {

				return null;
			}

			String format = "0";

			if (UnitScale > 0) {

				format += ".";
				// Pads to the scale plus two characters for the leading "0" and the dot. With
				// UnitScale 2 the format is "0.00", so 5 becomes "5.00". A scale of zero or less
				// keeps "0", which gives no decimals.
				format = format.PadRight(UnitScale + 2, '0');
			}

			// This uses the current culture, so the decimal separator may not be a dot.
			return amount.Value.ToString(format);
		}

		internal Decimal? ToLocal(Int64? amount) {

			return amount.HasValue ? ToLocal(amount.Value) : (Decimal?)null;
		}

		internal Decimal ToLocal(Int64 amount) {

			// Converts minor units to major units, for example 1234 at scale 2 becomes 12.34.
			// Because the factor comes from a double power of 0.1 cast to decimal, the result may
			// not be exact at larger scales.
			return ((Decimal) Math.Pow(.1d, UnitScale)) * amount;
		}

		internal Int64? ToBase(Decimal? amount) {

			return amount.HasValue ? ToBase(amount.Value) : (Int64?)null;
		}

		internal Int64 ToBase(Decimal amount) {

			// Floors after scaling, so fractions below one minor unit are dropped: 12.349 at scale
			// 2 gives 1234. Negative amounts floor away from zero, so -0.005 gives -1. A result
			// beyond the Int64 range fails the conversion.
			return (Int64) Math.Floor(((Decimal) Math.Pow(10d, UnitScale)) * amount);
		}

		// CONSTRUCTION

		public CurrencyDetail() { }

	}
}
