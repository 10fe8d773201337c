/*
 * Size of a grid lane as a kind plus an optional number, and readable from text through Parse.
 */
using System;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Styles
{
	[DataRoot("size")]
	public class SizeDefinition
	{
		#region Properties

		[DataProperty("type")]
		public SizeType? Type { get; set; }
		[DataProperty("value")]
		public decimal? Value { get; set; }

		#endregion

		#region Parse

		public static SizeDefinition Parse(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return (null);
			}

			// Input is trimmed, then "auto" or "star" is matched ignoring case; both leave Value
			// null, e.g. " Star " gives Type Star.
			value = value.Trim();

			if (string.Equals(value, "auto", StringComparison.OrdinalIgnoreCase))
			{
				return (new SizeDefinition { Type = SizeType.Auto });
			}
			else if (string.Equals(value, "star", StringComparison.OrdinalIgnoreCase))
			{
				return (new SizeDefinition { Type = SizeType.Star });
			}
			else if (decimal.TryParse(value, out var size))
			{
				return (new SizeDefinition { Type = SizeType.Absolute, Value = size });
			}

			return (null);
		}

		#endregion
	}
}
