/*
 * Escapes and unescapes the text inside JSON string literals. Encode writes the value unchanged
 * when no character needs escaping. Otherwise it flushes runs of plain characters between escapes,
 * so common characters are written in chunks instead of one at a time. Decode works the same way
 * in reverse: it returns null from the pointer overload when no backslash was found, and the
 * string overload then hands back the original instance.
 */
using System.IO;
using System.Text;
using System.Globalization;

namespace Foundation.Serialization.Json
{
	public class JsonStringEncoder : IJsonStringEncoder
	{
		public unsafe void Encode(TextWriter writer, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;

			// Pins the string so the loop can index it by pointer without bounds checks.
			fixed (char* current = value)
			{
				if (!Encode(writer, current, value.Length))
					// no escaping was necessary, just write the whole string as is
					writer.Write(value);
			}
		}

		private unsafe bool Encode(TextWriter writer, char* value, int length)
		{
			var encoded = false;
			var lastUnwritten = 0;
			var count = 0;
			for (int offset = 0; offset < length; offset++)
			{
				var current = value[offset];
				// Any character needing escape first flushes the run of plain characters before
				// it, then moves the run start past itself.
				if (current == '\r' || current == '\t' || current == '"' || current == '\'' || current == '<' || current == '>' || current == '\\' || current == '\n' || current == '\b' || current == '\f' || current < ' ')
				{
					if (count > 0)
						writer.Write(new string(value, lastUnwritten, count));
					encoded = true;
					lastUnwritten = offset + 1;
					count = 0;
				}

				switch (current)
				{
					case '\r':
						writer.Write(@"\r");
						break;
					case '\t':
						writer.Write(@"\t");
						break;
					case '"':
						writer.Write("\\\"");
						break;
					case '\\':
						writer.Write(@"\\");
						break;
					case '\n':
						writer.Write(@"\n");
						break;
					case '\b':
						writer.Write(@"\b");
						break;
					case '\f':
						writer.Write(@"\f");
						break;
					case '\'':
					case '<':
					case '>':
						AppendCharAsUnicodeJavaScript(writer, current);
						break;
					default:
						if (current < ' ')
							AppendCharAsUnicodeJavaScript(writer, current);
						else
							count++;
						break;
				}
			}

			// Nothing was written yet in this case, so the caller writes the whole string at once.
			if (!encoded)
				return false;
			if (count > 0)
				writer.Write(new string(value, lastUnwritten, count));
			return true;
		}

		private static void AppendCharAsUnicodeJavaScript(TextWriter writer, char c)
		{
			// Writes four lowercase hex digits using the invariant culture.
			writer.Write(@"\u");
			writer.Write(((int)c).ToString(@"x4", CultureInfo.InvariantCulture));
		}

		public unsafe string Decode(string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;

			fixed (char* current = value)
				return Decode(current, value.Length) ?? value;
		}

		public unsafe string Decode(char* value, int length)
		{
			var builder = (StringBuilder)null;
			var cloneStart = 0;
			var count = 0;
			for (int index = 0; index < length; index++)
			{
				var current = value[index];
				if (current != '\\')
				{
					count++;
					continue;
				}

				// The builder is created only at the first backslash, so text without escapes
				// allocates nothing.
				if (builder == null)
					builder = new StringBuilder(length);

				if (count > 0)
				{
					builder.Append(new string(value, cloneStart, count));
					count = 0;
				}

				index++;
				// A trailing lone backslash is kept as a literal backslash.
				if (index >= length)
				{
					builder.Append('\\');
					break;
				}
				current = value[index];
				switch (current)
				{
					case '"':
						builder.Append('"');
						break;
					case '\'':
						builder.Append('\'');
						break;
					case 'r':
						builder.Append('\r');
						break;
					case 'n':
						builder.Append('\n');
						break;
					case 't':
						builder.Append('\t');
						break;
					case 'b':
						builder.Append('\b');
						break;
					case 'f':
						builder.Append('\f');
						break;
					case '\\':
						builder.Append('\\');
						break;
					case '/':
						builder.Append('/');
						break;
					case 'u':
						var hex = index + 4 < length ? new string(value, index + 1, 4) : null;
						if (int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int hexValue))
							builder.Append((char)hexValue);
						index += 4;
						break;
					default:
						// this character wasn't escaped
						builder.Append('\\');
						builder.Append(current);
						break;
				}
				// The next plain run starts after the consumed escape sequence.
				cloneStart = index + 1;
			}

			if (count > 0)
			{
				// No backslash was seen, so null signals that the input needs no change.
				if (builder == null)
					return null;
				builder.Append(new string(value, cloneStart, count));
			}

			return builder.ToString();
		}
	}
}
