using System;
using System.IO;
using System.Security.Principal;
using Foundation.Encoding;

namespace Foundation.Serialization.Json
{
	/// <summary>
	/// The Json primitive serializer.
	/// </summary>
	internal static class JsonPrimitiveSerializer
	{
		/// <summary>
		/// Checks if a value type is primitive.
		/// </summary>
		/// <param name="valueType">Type of the value to check.</param>
		/// <returns>
		///   <c>true</c> if <paramref name="valueType"/> is primitive; otherwise, <c>false</c>.
		/// </returns>
		internal static bool IsPrimitive(Type valueType)
		{
			// A null type is reported as not primitive rather than throwing, so callers can probe
			// without a guard.
			if(valueType == null) {
				return false;
			}

			var typeCode = Type.GetTypeCode(valueType);
			return IsValidTypeCode(typeCode);
		}

		/// <summary>
		/// Check type code for validity.
		/// </summary>
		/// <param name="code">Type code.</param>
		/// <returns><c>true</c> if the code is valid; otherwise <c>false</c>.</returns>
		private static bool IsValidTypeCode(TypeCode code)
		{
			// TypeCode declares Boolean through String as one contiguous run (Boolean, Char, the
			// integer and floating codes, Decimal, DateTime, String), so one range test covers
			// them all and excludes Empty, Object and DBNull.
			return code >= TypeCode.Boolean && code <= TypeCode.String;
		}

		/// <summary>
		/// Attempt to serealize a primitive value to JSON.
		/// </summary>
		/// <param name="output">The output stream to write to.</param>
		/// <param name="value">The value to serialize.</param>
		/// <returns><see cref="true"/> if the value sereliazed; otherwise, <see cref="false"/>.</returns>
		internal static bool TrySerializePrimitive(TextWriter output, object value, JsonSerializationOptions options)
		{
			// Enums are matched before the type code check because an enum reports the type code
			// of its underlying integer, which would otherwise write the number instead of the
			// member name.
			if(value is System.Enum) {
				SerializeString(output, value.ToString());
				return true;
			}

			var typeCode = Type.GetTypeCode(value.GetType());
			if(IsValidTypeCode(typeCode)) {
				// The coded path handles Boolean, Char, DateTime and String and returns false for
				// every numeric code, which then falls through to the numeric path.
				return TrySerializeCoded(output, typeCode, value, options) || TrySerializeNumeric(output, typeCode, value, options);
			}

			// Types outside the primitive range, such as Guid or TimeSpan, go to the system path,
			// which returns false for anything it does not recognise.
			return TrySerializeSystem(output, value, options);
		}

		/// <summary>
		/// Attempt to serealize a numeric system primitive value to JSON.
		/// </summary>
		/// <param name="output">The output stream to write to.</param>
		/// <param name="code">The source type code.</param>
		/// <param name="value">The value to serialize.</param>
		/// <param name="options">Serialization options.</param>
		/// <returns><see cref="true"/> if the value sereliazed; otherwise, <see cref="false"/>.</returns>
		private static bool TrySerializeNumeric(TextWriter output, TypeCode code, object value, JsonSerializationOptions options)
		{
			// if formatting is present we use the formatted serializer
			if(!string.IsNullOrEmpty(options.Format)) {
				return TrySerializeFormattedNumeric(output, code, value, options);
			}

			// otherwise, we use a number serializing option
			var result = (string)null;
			// Set only by the floating point cases; true means the text is Infinity, -Infinity or
			// NaN, which JSON cannot carry as a bare number and which is therefore quoted.
			var isEncodable = false;

			switch(code) {
				case TypeCode.Byte:
					WriteDigits(output, (Byte)value, options.GetBuffer());
					return true;

				case TypeCode.Int16:
					WriteDigits(output, (Int16)value, options.GetBuffer());
					return true;

				case TypeCode.Int32:
					WriteDigits(output, (Int32)value, options.GetBuffer());
					return true;

				case TypeCode.Int64:
					// Every signed and unsigned integer up to 32 bits widens to long without loss,
					// so they all share the long digit writer.
					WriteDigits(output, (long)value, options.GetBuffer());
					return true;

				case TypeCode.SByte:
					WriteDigits(output, (SByte)value, options.GetBuffer());
					return true;

				case TypeCode.UInt16:
					WriteDigits(output, (UInt16)value, options.GetBuffer());
					return true;

				case TypeCode.UInt32:
					WriteDigits(output, (UInt32)value, options.GetBuffer());
					return true;

				case TypeCode.UInt64:
					// UInt64 is formatted by the runtime because values above long.MaxValue would
					// not fit the long digit writer.
					result = ((UInt64)value).ToString(JsonParser.NumericCulture);
					break;

				case TypeCode.Decimal:
					WriteDecimal(output, (decimal)value, options.GetBuffer());
					return true;

				case TypeCode.Single:
					isEncodable = SerializeFloat((Single)value, out result);
					break;

				case TypeCode.Double:
					isEncodable = SerializeFloat((Double)value, out result);
					break;
			}

			// Reached with null only when the type code matched no case, so the caller learns the
			// value was not written.
			if(result == null) {
				return false;
			}

			if(!isEncodable) {
				output.Write(result);
			}
			else {
				// The special float words contain no characters needing escapes, so they are
				// quoted without running the string encoder.
				SerializeSafeString(output, result);
			}

			return true;
		}

		/// <summary>
		/// Attempt to serealize a numeric system primitive value to JSON.
		/// </summary>
		/// <param name="output">The output stream to write to.</param>
		/// <param name="code">The source type code.</param>
		/// <param name="value">The value to serialize.</param>
		/// <param name="options">Serialization options.</param>
		/// <returns><see cref="true"/> if the value sereliazed; otherwise, <see cref="false"/>.</returns>
		private static bool TrySerializeFormattedNumeric(TextWriter output, TypeCode code, object value, JsonSerializationOptions options)
		{
			var result = (string)null;
			var format = options.Format;
			switch(code) {
				case TypeCode.Byte:
					result = ((Byte)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.Int16:
					result = ((Int16)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.Int32:
					result = ((Int32)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.Int64:
					result = ((long)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.UInt16:
					result = ((UInt16)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.UInt32:
					result = ((UInt32)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.UInt64:
					result = ((UInt64)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.SByte:
					result = ((SByte)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.Decimal:
					result = ((decimal)value).ToString(format, JsonParser.NumericCulture);
					break;

				case TypeCode.Single:
					SerializeFloat((Single)value, out result, format);
					break;

				case TypeCode.Double:
					SerializeFloat((Double)value, out result, format);
					break;
			}

			if(result == null) {
				return false;
			}

			// A format can produce text that is not a JSON number, such as currency symbols or
			// group separators; only text shaped like a JSON number is written bare, anything else
			// is written as an escaped string.
			if(IsSafeNumeric(result)) {
				output.Write(result);
			}
			else {
				SerializeString(output, result);
			}

			return true;
		}

		/// <summary>
		/// Attempt to serialize a delivered primitive value to JSON.
		/// </summary>
		/// <param name="output">The output stream to write to.</param>
		/// <param name="code">The source type code.</param>
		/// <param name="value">The value to serialize.</param>
		/// <returns><see cref="true"/> if the value sereliazed; otherwise, <see cref="false"/>.</returns>
		private static bool TrySerializeCoded(TextWriter output, TypeCode code, object value, JsonSerializationOptions options)
		{
			switch(code) {
				case TypeCode.Boolean:
					output.Write((Boolean)value ? "true" : "false");
					return true;

				case TypeCode.Char:
					SerializeString(output, value.ToString());
					return true;

				case TypeCode.DateTime:
					FormatDateTime(output, (DateTime)value, options.Format, options.GetBuffer());
					return true;

				case TypeCode.String:
					SerializeString(output, (string)value);
					return true;
			}

			return false;
		}

		/// <summary>
		/// Attempt to serialize a system primitive value to JSON.
		/// </summary>
		/// <param name="output">The output stream to write to.</param>
		/// <param name="value">The value to serialize.</param>
		/// <returns><see cref="true"/> if the value serialized; otherwise, <see cref="false"/>.</returns>
		private static bool TrySerializeSystem(TextWriter output, object value, JsonSerializationOptions options)
		{
			var result = (string)null;
			switch(value) {
				case Guid instance:
					result = GetGuidFormat(instance, options.Format);
					break;

				case TimeSpan timespan:
					if(string.IsNullOrEmpty(options.Format)) {
						FormatTimeSpan(output, timespan, options.GetBuffer());
						return true;
					}

					result = timespan.ToString(options.Format);
					break;

				case byte[] instance:
					result = ((IByteArrayEncoding)Base64.Url).Encode(instance);
					break;

				case DateTimeOffset instance:
					FormatDateTime(output, instance, options.Format, options.GetBuffer());
					return true;

				case SecurityIdentifier instance:
					result = instance.ToString();
					break;

				case System.Net.IPAddress instance:
					result = instance.ToString();
					break;

				case System.Type instance:
					result = instance.AssemblyQualifiedName;
					break;
			}

			if(result != null) {
				SerializeString(output, result);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serialize a JSON encoded string.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="value">The string to serialize.</param>
		internal static void SerializeString(TextWriter output, string value)
		{
			output.Write('\"');
            JsonParser.StringEncoding.Encode(output, value);
			output.Write('\"');
        }

		/// <summary>
		/// Serialize a JSON encoded string.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="value">The string to serialize.</param>
		internal static void SerializeSafeString(TextWriter output, string value)
		{
			output.Write('\"');
			output.Write(value);
			output.Write('\"');
		}

		/// <summary>
		/// Serialize a JSON encoded string.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="value">The character array value to serialize.</param>
		internal static void SerializeSafeString(TextWriter output, char[] value, int index, int count)
		{
			output.Write('\"');
			output.Write(value, index, count);
			output.Write('\"');
		}

		/// <summary>
		/// Returns the decimal representation of the specified value.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value to serialize.</param>
		/// <param name="buffer">The buffer used to serialize.</param>
		private static void WriteDecimal(TextWriter output, decimal value, char[] buffer)
		{
			// Bits 16 to 23 of the fourth decimal word hold the scale, the count of digits after
			// the point; for 12.50m the scale is 2.
			var scale = (decimal.GetBits(value)[3] & 0xFF0000) >> 16;
			// Truncating toward zero drops the sign for values between -1 and 0, so -0.5m gives
			// integer 0 and the minus sign has to be written on the next line.
			var integer = (long)decimal.Truncate(value);
			if(integer == 0 && value < 0) {
				output.Write('-');
			}
			WriteDigits(output, integer, buffer);
			if(scale == 0) {
				return;
			}

			// Works on the absolute value so that each fractional digit comes out non-negative.
			value = Math.Abs(value);
			buffer[0] = '.';
			// Scale is raised by one so that it also counts the leading point at buffer[0]; for
			// scale 2 the loop fills buffer[1] and buffer[2] and writes 3 characters.
			scale++;
			for(var i = 1; i < scale; ++i) {
				// Each multiply by ten moves the next fractional digit into the ones place, and
				// digit % 10 keeps only that digit; for 12.50m this gives '5' then '0', and the
				// output is 12.50.
				value *= 10;
				var digit = (long)decimal.Truncate(value);
				buffer[i] = (char)(digit % 10 + '0');
			}

			output.Write(buffer, 0, scale);
		}

		/// <summary>
		/// Writes the fractional digits of a decimal value.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		/// <param name="buffer">The buffer used to serialize.</param>
		private static void WriteFraction(TextWriter output, decimal value, char[] buffer)
		{
			var count = WriteFraction(value, buffer, 0);
			output.Write(buffer, 0, count);
		}

		/// <summary>
		/// Writes the fractional digits of a decimal value into a buffer.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="buffer">The character buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <returns>The number of digits written.</returns>
		private static int WriteFraction(decimal value, char[] buffer, int offset)
		{
			// The digit count comes from the decimal scale, so trailing zeros carried in the scale
			// are written too.
			var scale = (decimal.GetBits(value)[3] & 0xFF0000) >> 16;
			for(var i = 0; i < scale; ++i) {
				value *= 10;
				var digit = (long)decimal.Truncate(value);
				buffer[offset + i] = (char)(digit % 10 + '0');
			}

			return scale;
		}

		/// <summary>
		/// Serialize floating point value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="result">The resulting string.</param>
		/// <returns><see cref="true"/> if the string requires escaping; otherwise <see cref="false"/>.</returns>
		private static bool SerializeFloat(Single value, out string result, string format = null)
		{
			if(Single.IsNegativeInfinity(value)) {
				result =  "-Infinity";
			}
			else if(Single.IsInfinity(value)) {
				result =  "Infinity";
			}
			else if(Single.IsNaN(value)) {
				result = "NaN";
			}
			else {
				result = value.ToString(format, JsonParser.NumericCulture);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Serialize floating point value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="result">The resulting string.</param>
		/// <returns><see cref="true"/> if the string requires escaping; otherwise <see cref="false"/>.</returns>
		private static bool SerializeFloat(Double value, out string result, string format = null)
		{
			if(Double.IsNegativeInfinity(value)) {
				result = "-Infinity";
			}
			else if (Double.IsInfinity(value)) {
				result = "Infinity";
			}
			else if(Double.IsNaN(value)) {
				result = "NaN";
			}
			else {
				result = value.ToString(format, JsonParser.NumericCulture);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Determines whether a numeric value is safe to serialize directly.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		///   <c>true</c> if a numeric value is safe to serialize directly; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsSafeNumeric(string value)
		{
			var hasSign = false;
			var hasNumeral = false;
			var hasDecimal = false;
			var hasExponent = false;
			var hasExpSign = false;
			var hasExpNumeral = false;
			foreach(var test in value) {
				if(test >= '0' && test <= '9') {
					hasNumeral = true;
					if(hasExponent) {
						hasExpNumeral = true;
					}
					continue;
				}

				if(test == ' ') {
					// A space after the number has started, such as a group separator, makes the
					// text unsafe.
					if(hasNumeral | hasSign) {
						return false;
					}
					continue;
				}

				if(test == '.') {
					if(!hasNumeral | hasDecimal) {
						return false;
					}
					hasDecimal = true;
					continue;
				}

				if(test == 'e' || test == 'E') {
					if(!hasNumeral | hasExponent) {
						return false;
					}
					hasExponent = true;
					continue;
				}

				if(test == '+') {
					if(!hasNumeral || !hasExponent || hasExpSign | hasExpNumeral) {
						return false;
					}

					hasExpSign = true;
					continue;
				}

				if(test == '-') {
					// A minus before any digit is the number's own sign; after a digit it is
					// accepted only as the exponent sign.
					if(!hasNumeral) {
						if(hasSign) {
							return false;
						}
						hasSign = true;
					}
					else {
						if(!hasExponent || hasExpSign | hasExpNumeral) {
							return false;
						}

						hasExpSign = true;
					}
					continue;
				}

				return false;
			}

			// An empty string passes, since no character is rejected.
			return true;
		}

		/// <summary>
		/// Writes a digit sequence.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		/// <param name="buffer">The buffer. Must contain 20 available characters.</param>
		private static void WriteDigits(TextWriter output, long value, char[] buffer)
		{
			var end = WriteDigitsToEnd(value, buffer);
			output.Write(buffer, buffer.Length - end, end);
		}

		/// <summary>
		/// Writes a digit sequence.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="buffer">The buffer to write the sequence to.</param>
		/// <returns>The number of digits in the sequence.</returns>
		private static int WriteDigitsToEnd(long value, char[] buffer)
		{
			// Digits are filled from the end of the buffer backwards, so the value's length need
			// not be known beforehand.
			var position = buffer.Length - 1;
			var negative = false;
			if(value < 0) {
				negative = true;
				// Negating long.MinValue overflows back to itself, and the remainders in the loop
				// are then negative.
				value = -value;
			}

			var count = 0;
			// do/while writes at least one digit, so zero comes out as "0".
			do {
				buffer[position - count] = (char)((value % 10) + '0');
				value /= 10;
				++count;
			}
			while(value > 0);

			position -= count;
			if(negative) {
				buffer[position] = '-';
				++count;
			}

			return count;
		}

		/// <summary>
		/// Writes digits in to sequential array position.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <param name="value">The value.</param>
		private static void WriteTwoDigits(char[] buffer, int offset, int value)
		{
			buffer[offset] = (char)('0' + (value / 10));
			buffer[offset + 1] = (char)('0' + (value % 10));
		}

		/// <summary>
		/// Writes digits in to sequential array position.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <param name="value">The value.</param>
		private static void WriteFourDigits(char[] buffer, int offset, int value)
		{
			// Always writes exactly four digits, so years before 1000 are zero padded, such as
			// 0999.
			WriteInlineDigits(buffer, offset, (ulong)value, 4);
		}

		/// <summary>
		/// Writes a string of digits inline to a character array, and returns the number of digits written.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <param name="value">The value.</param>
		/// <returns>The number of digis in value.</returns>
		private static int WriteInlineDigits(char[] buffer, int offset, ulong value)
		{
			var count = CountDigits(value);
			WriteInlineDigits(buffer, offset, value, count);
			return count;
		}

		/// <summary>
		/// Writes a string of digits inline to a character array.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <param name="value">The value.</param>
		/// <param name="count">The number of digits in value.</param>
		private static void WriteInlineDigits(char[] buffer, int offset, ulong value, int count)
		{
			var ix = count - 1;
			while(ix >= 0) {
				buffer[offset + ix] = (char)((value % 10) + '0');
				value /= 10;
				--ix;
			}
		}

		/// <summary>
		/// Counts the digits.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The number of decimal digits in value.</returns>
		private static int CountDigits(ulong value)
		{
			// Splits at ten digits first so any value takes at most ten comparisons.
			if(value < 10000000000) {
				if(value < 10) return 1;
				if(value < 100) return 2;
				if(value < 1000) return 3;
				if(value < 10000) return 4;
				if(value < 100000) return 5;
				if(value < 1000000) return 6;
				if(value < 10000000) return 7;
				if(value < 100000000) return 8;
				if(value < 1000000000) return 9;
				return 10;
			}
			if(value < 100000000000) return 11;
			if(value < 1000000000000) return 12;
			if(value < 10000000000000) return 13;
			if(value < 100000000000000) return 14;
			if(value < 1000000000000000) return 15;
			if(value < 10000000000000000) return 16;
			if(value < 100000000000000000) return 17;
			if(value < 1000000000000000000) return 18;
			// Values from 10000000000000000000 up to ulong.MaxValue have 20 digits.
			if(value < 10000000000000000000) return 19;
			return 20;
		}

		/// <summary>
		/// Formats a date time object to the output.
		/// </summary>
		/// <param name="value">The value to format.</param>
		/// <param name="format">The format to use. If empty, the default representation is used.</param>
		private static void FormatDateTime(TextWriter output, DateTime value, string format, char[] buffer)
		{
			if(!FormatDateTime(output, value.Kind, value, value.TimeOfDay, default(TimeSpan?), format, buffer)) {
				var result = value.ToString(format, System.Globalization.DateTimeFormatInfo.InvariantInfo);
				SerializeString(output, result);
			}
		}

		/// <summary>
		/// Formats the date time offset.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		/// <param name="format">The format.</param>
		private static void FormatDateTime(TextWriter output, DateTimeOffset value, string format, char[] buffer)
		{
			// A DateTimeOffset is treated as local so that its own offset is written; the offset
			// is passed explicitly, so the local time zone is not consulted.
			if(!FormatDateTime(output, DateTimeKind.Local, value.DateTime, value.TimeOfDay, value.Offset, format, buffer)) {
				var result = value.ToString(format, System.Globalization.DateTimeFormatInfo.InvariantInfo);
				SerializeString(output, result);
			}

		}

		/// <summary>
		/// Formats the date time.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="kind">The kind.</param>
		/// <param name="date">The date.</param>
		/// <param name="timeOfDay">The time of day.</param>
		/// <param name="timeZone">The time zone.</param>
		/// <param name="format">The format.</param>
		private static bool FormatDateTime(TextWriter output, DateTimeKind kind, DateTime date, TimeSpan timeOfDay, TimeSpan? timeZone, string format, char[] buffer)
		{
			if(string.IsNullOrWhiteSpace(format)) {
				// An unspecified kind at exactly midnight is written as a date alone, for example
				// "2020-01-31".
				if(kind == DateTimeKind.Unspecified) {
					if(timeOfDay == TimeSpan.Zero) {
						FormatDateOnly(output, date, buffer);
					}
					else {
						FormatUnspecified(output, date, buffer);
					}
				}
				else if(kind == DateTimeKind.Utc) {
					FormatUtc(output, date, buffer);
				}
				else {
					// A DateTime of Local kind has no offset of its own, so the local zone's
					// offset at that date is used.
					FormatLocal(output, date, timeOfDay, timeZone ?? TimeZoneInfo.Local.GetUtcOffset(date), buffer);
				}
				return true;
			}

			if(format.Equals("date", StringComparison.OrdinalIgnoreCase)) {
				FormatDateOnly(output, date, buffer);
				return true;
			}

			if(format.Equals("time", StringComparison.OrdinalIgnoreCase)) {
				// Takes the time from the timeOfDay argument.
				FormatTimeOnly(output, timeOfDay, buffer);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Formats the UTC.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		private static void FormatUtc(TextWriter output, DateTime value, char[] buffer)
		{
			var offset = FormatDateOnly(value, buffer, 0);
			buffer[offset++] = 'T';
			offset += FormatTimeOnly(value.TimeOfDay, buffer, offset);
			// The layout is a 10 character date, 'T', then at least 8 time characters, so 'Z'
			// lands at offset and the length is offset + 1.
			buffer[offset] = 'Z';
			SerializeSafeString(output, buffer, 0, offset + 1);
		}

		/// <summary>
		/// Formats the local.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		private static void FormatLocal(TextWriter output, DateTime date, TimeSpan timeOfDay, TimeSpan timeZone, char[] buffer)
		{
			var offset = FormatDateOnly(date, buffer, 0);
			buffer[offset++] = 'T';
			// Uses the time of the date argument rather than the timeOfDay parameter.
			offset += FormatTimeOnly(date.TimeOfDay, buffer, offset);
			offset += FormatTimeZone(timeZone, buffer, offset);
			SerializeSafeString(output, buffer, 0, offset);
		}

		/// <summary>
		/// Formats the unspecified time format.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		private static void FormatUnspecified(TextWriter output, DateTime value, char[] buffer)
		{
			var offset = FormatDateOnly(value, buffer, 0);
			buffer[offset++] = 'T';
			offset += FormatTimeOnly(value.TimeOfDay, buffer, offset);
			SerializeSafeString(output, buffer, 0, offset);
		}

		/// <summary>
		/// Formats a date portion.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		private static void FormatDateOnly(TextWriter output, DateTime value, char[] buffer)
		{
			var length = FormatDateOnly(value, buffer, 0);
			SerializeSafeString(output, buffer, 0, length);
		}
		
		/// <summary>
		/// Formats a date portion.
		/// </summary>
		/// <param name="value">The time span to format.</param>
		/// <param name="buffer">The character buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <returns>The number of characters serialized.</returns>
		private static int FormatDateOnly(DateTime value, char[] buffer, int offset)
		{
			// The separators are written first, and the digit writers fill only the positions
			// around them, giving yyyy-MM-dd in 10 characters.
			buffer[offset + 4] = buffer[offset + 7] = '-';
			WriteFourDigits(buffer, offset, value.Year);
			WriteTwoDigits(buffer, offset + 5, value.Month);
			WriteTwoDigits(buffer, offset + 8, value.Day);
			return 10;
		}

		/// <summary>
		/// Formats a time portion.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value.</param>
		private static void FormatTimeOnly(TextWriter output, TimeSpan value, char[] buffer)
		{
			var length = FormatTimeOnly(value, buffer, 0);
			SerializeSafeString(output, buffer, 0, length);
		}

		/// <summary>
		/// Formats a time portion.
		/// </summary>
		/// <param name="value">The time span to format.</param>
		/// <param name="buffer">The character buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <returns>The number of characters serialized.</returns>
		private static int FormatTimeOnly(TimeSpan value, char[] buffer, int offset)
		{
			buffer[offset + 2] = buffer[offset + 5] = ':';
			WriteTwoDigits(buffer, offset, value.Hours);
			WriteTwoDigits(buffer, offset + 3, value.Minutes);
			WriteTwoDigits(buffer, offset + 6, value.Seconds);

			var fraction = 0;
			// 10000000 ticks make one second, so a fraction is written only when the time has a
			// part below one second; whole seconds stay as hh:mm:ss.
			if((value.Ticks % 10000000) != 0) {
				buffer[offset + 8] = '.';
				// The decimal's scale sets how many digits are written, and the + 1 counts the
				// point.
				fraction = WriteFraction((decimal)value.TotalSeconds, buffer, offset + 9) + 1;
			}

			return 8 + fraction;
		}

		/// <summary>
		/// Format a time zone, as an offset from UTC.
		/// </summary>
		/// <param name="value">The value to format.</param>
		/// <param name="buffer">The output buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <returns>The number of characters.</returns>
		private static int FormatTimeZone(TimeSpan value, char[] buffer, int offset)
		{
			buffer[offset] = value < TimeSpan.Zero ? '-' : '+';
			buffer[offset + 3] = ':';
			// Hours and minutes of a negative offset are negative, so their absolute values are
			// written after the '-' sign.
			WriteTwoDigits(buffer, offset + 1, Math.Abs(value.Hours));
			WriteTwoDigits(buffer, offset + 4, Math.Abs(value.Minutes));
			return 6;
		}

		/// <summary>
		/// Formats a time span to standard representation.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="value">The value to format.</param>
		private static void FormatTimeSpan(TextWriter output, TimeSpan value, char[] buffer)
		{
			var length = FormatTimeSpan(value, buffer, 0);
			SerializeSafeString(output, buffer, 0, length);
		}

		/// <summary>
		/// Formats a time span to standard representation.
		/// </summary>
		/// <param name="value">The time span to format.</param>
		/// <param name="buffer">The character buffer.</param>
		/// <param name="offset">The offset into the buffer.</param>
		/// <returns>The number of characters serialized.</returns>
		private static int FormatTimeSpan(TimeSpan value, char[] buffer, int offset)
		{
			var count = 0;
			if(value < TimeSpan.Zero) {
				// Moving offset past the sign keeps the time positions relative to it, while count
				// keeps the sign in the total length.
				buffer[offset++] = '-';
				value = value.Negate();
				++count;
			}

			// Days appear only when present, as in "1.02:03:04"; without days the form is
			// "02:03:04".
			if(value.Days > 0) {
				var digits = WriteInlineDigits(buffer, offset, (ulong)value.Days);
				buffer[offset + digits] = '.';
				count += digits + 1;
				offset += digits + 1;
			}

			buffer[offset + 2] = buffer[offset + 5] = ':';
			WriteTwoDigits(buffer, offset, value.Hours);
			WriteTwoDigits(buffer, offset + 3, value.Minutes);
			WriteTwoDigits(buffer, offset + 6, value.Seconds);

			if((value.Ticks % 10000000) != 0) {
				buffer[offset + 8] = '.';
				count += WriteFraction((decimal)value.TotalSeconds, buffer, offset + 9) + 1;
			}

			// The 8 characters of hh:mm:ss plus the sign, the day digits with their point, and any
			// fraction counted above.
			return 8 + count;
		}

		/// <summary>
		///  Formats a guid according to the specified format.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="format">The format.</param>
		/// <returns>A String containing the value of the Guid in the requested format.</returns>
		private static string GetGuidFormat(Guid instance, string format = null)
		{
			if(string.IsNullOrWhiteSpace(format)) {
				return instance.ToString();
			}

			// "url64" and "base64" are names handled here; every other format goes to
			// Guid.ToString, which throws on formats it does not recognise.
			if(string.Equals(format, "url64", StringComparison.OrdinalIgnoreCase)) {
				return ((IByteArrayEncoding)Base64.Url).Encode(instance.ToByteArray());
			}

			if(string.Equals(format, "base64", StringComparison.OrdinalIgnoreCase)) {
				return System.Convert.ToBase64String(instance.ToByteArray());
			}

			return instance.ToString(format);
		}
	}
}
