/*
 * Escapes strings for JSON output and turns escape sequences back into characters when reading.
 * Encode scans once, copying runs of ordinary characters in bulk and creating a builder only when
 * the first character that needs escaping appears, so input with nothing to escape is returned as
 * the same instance. Decode always builds a new string, copying plain runs and replacing each
 * backslash sequence with the character it stands for.
 */
namespace Enterprise.Serialization {
   using System;
   using System.Globalization;
   using System.Text;

   /// <summary>
   /// Class JsonStringEncoder.
   /// </summary>
   public class JsonStringEncoder : IJsonStringEncoder {
      /// <summary>
      /// Verbatim strings, so each constant is a backslash followed by a letter rather than the
      /// control character itself.
      /// </summary>
      private const string _break = @"\r";
      private const string _tab = @"\t";
      private const string _linebreak = @"\n";
      private const string _backspace = @"\b";
      private const string _pagebreak = @"\f";

      /// <summary>
      /// Encodes the specified string according to the rules defined and expected for
      /// proper JSON formatting.
      /// </summary>
      /// <param name="value">The value to be encoded.</param>
      /// <returns>An encoded value.</returns>
      public string Encode(string value) {
         // Null and empty both give an empty string, so Encode never returns null.
         if (string.IsNullOrEmpty(value)) { return string.Empty; }

         StringBuilder builder = null;
         // startIndex marks the first character of the pending run of plain characters and count
         // holds its length; the run is written out only when an escape or the end is reached.
         int startIndex = 0, count = 0;

         for (int index = 0; index < value.Length; index++) {
            char currentChar = value[index];

            // Append any characters that match a set of characters
            // to be escaped, if found, then append text before the escape.
            if ((currentChar == '\r') ||
                    (currentChar == '\t') ||
                    (currentChar == '\"') ||
                    (currentChar == '\'') ||
                    (currentChar == '<') ||
                    (currentChar == '>') ||
                    (currentChar == '\\') ||
                    (currentChar == '\n') ||
                    (currentChar == '\b') ||
                    (currentChar == '\f') ||
                    (currentChar < ' ')) {
               // Created only at the first character that needs escaping, so strings without any
               // such character allocate nothing.
               if (builder == null) {
                  builder = new StringBuilder(value.Length + 5);
               }

               if (count > 0) {
                  builder.Append(value, startIndex, count);
               }

               // The escaped character is left out of the run, so the next run starts just after
               // it.
               startIndex = index + 1;
               count = 0;
            }

            // switch found an escape, so inject the sequence into the
            // output.
            switch (currentChar) {
               case '\r':
                  builder.Append(_break);
                  continue;
               case '\t':
                  builder.Append(_tab);
                  continue;
               case '\"':
                  builder.Append("\\\"");
                  continue;
               case '\'':
               case '<':
               case '>':
                  AppendCharAsUnicodeJavaScript(builder, currentChar);
                  continue;
               case '\\':
                  builder.Append(@"\\");
                  continue;
               case '\n':
                  builder.Append(_linebreak);
                  continue;
               case '\b':
                  builder.Append(_backspace);
                  continue;
               case '\f':
                  builder.Append(_pagebreak);
                  continue;
               default:
                  if (currentChar < ' ') {
                     AppendCharAsUnicodeJavaScript(builder, currentChar);
                  } else {
                     count++;
                  }

                  continue;
            }
         }

         // Nothing was escaped, so the original string is returned without copying.
         if (builder == null) {
            return value;
         }

         // Writes out the run left after the last escape.
         if (count > 0) {
            builder.Append(value, startIndex, count);
         }

         return builder.ToString();
      }

      private static void AppendCharAsUnicodeJavaScript(StringBuilder builder, char c) {
         builder.Append(@"\u");
         // Lowercase hex padded to four digits in the invariant culture, so 39 (the apostrophe)
         // becomes 0027.
         builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
      }

      /// <summary>
      /// Decodes the specified value according to rules defined and expected for
      /// proper JSON formatting.
      /// </summary>
      /// <param name="value">The value to be decoded.</param>
      /// <returns>A decoded value.</returns>
      /// <exception cref="FormatException"></exception>
      public string Decode(string value) {
         // Null and empty are returned as given, unlike Encode, which turns null into an empty
         // string.
         if (string.IsNullOrEmpty(value)) { return value; }

         var builder = new StringBuilder(value.Length);
         int startIndex = 0, count = 0;

         for (int index = 0; index < value.Length; index++) {
            char currentChar = value[index];

            if (currentChar != '\\') { count++; } else {
               if (count > 0) {
                  builder.Append(value, startIndex, count);
                  count = 0;
               }

               // Moves to the character after the backslash; a backslash at the very end is
               // written out unchanged.
               index++;

               if (index >= value.Length) {
                  builder.Append('\\');
                  break;
               }

               currentChar = value[index];

               switch (currentChar) {
                  case '\"':
                     builder.Append('\"');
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
                     int intVal;
                     if (index + 4 >= value.Length) {
                        throw new FormatException();
                     }

                     // If the four characters do not parse as hex, nothing is appended; in both
                     // cases they are consumed.
                     if (int.TryParse(value.Substring(index + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out intVal)) {
                        builder.Append((char)intVal);
                     }

                     index += 4;
                     break;
                  default:
                     builder.Append('\\');
                     // Escapes not listed keep their backslash.
                     builder.Append(currentChar);
                     break;
               }

               startIndex = index + 1;
            }
         }

         // Writes out the text after the final escape, or the whole value if it contained no
         // backslash.
         if (count > 0) {
            builder.Append(value, startIndex, count);
         }

         return builder.ToString();
      }
   }
}
