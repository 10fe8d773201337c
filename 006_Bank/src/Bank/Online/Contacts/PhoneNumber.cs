namespace Bank.Online.Contacts
{
    using Enterprise;
    using Enterprise.Serialization;
    using Geography;
    using System;
    using System.Text;

    /// <summary>
    /// Represents a telephone number contact point.
    /// </summary>
    [DataRoot("phone")]
    public class PhoneNumber : ContactPoint
    {
        /// <summary>
        /// Gets the contact phone number.
        /// </summary>
        [DataProperty("number", DataSetType.Always, DataSetType.Never)]
        public string Number { get; protected internal set; }

        /// <summary>
        /// Gets an optional number extension.
        /// </summary>
        [DataProperty("extension", DataSetType.Always, DataSetType.Never)]
        public string Extension { get; protected internal set; }

        /// <summary>
        /// Gets the country of the contact phone number.
        /// </summary>
        [DataProperty("country_code", DataSetType.Always, DataSetType.OnSend)]
        public CountryCallingCode Country { get; protected internal set; }

        /// <summary>
        /// Gets the classification of the phone line.
        /// </summary>
        [DataAttribute("line_type", DataSetType.Always)]
        public Enum<PhoneLineType> LineType { get; protected internal set; }

        /// <summary>
        /// Gets the indication of whether the number is to be authoritive in communication.
        /// </summary>
        [DataAttribute("usage_type", DataSetType.Always)]
        public Enum<ContactUsageType> UsageType { get; protected internal set; }

        /// <summary>
        /// Gets the phone number with all non-digits, such as hyphens '-' and parenthesis, filtered to only include digits.
        /// </summary>
        public string Digits
        {
            // This is null when Number is null, empty or has a character the parser rejects. It
            // never throws.
            get { return GetDigitsOnly(Number); }
        }

        /// <summary>
        /// Gets only the digits of a numeric phone number.
        /// </summary>
        /// <param name="number">
        /// A <see cref="string" /> value that represents the number.
        /// </param>
        /// <param name="validate">
        /// A <see cref="bool" /> value indicating whether as to throw for errors (<b>true</b>); otherwise, <b>false</b>, to ignore.
        /// </param>
        /// <returns>
        /// A <see cref="string" /> that characterizes the digits of <paramref name="number" />.
        /// </returns>
        public static string GetDigitsOnly(string number, bool validate = false)
        {
            string result;
            // When validate is false, failure is silent and null is returned. Only validate true
            // turns failure into an exception.
            if (!TryDigitsOnly(number, out result) && validate)
            {
                throw new ArgumentException("Phone number contains invalid characters.");
            }
            return result;
        }

        /// <summary>
        /// Attempts to get only the digits of a numeric phone number.
        /// </summary>
        /// <param name="number">
        /// A <see cref="string" /> value that represents the number.
        /// </param>
        /// <param name="result">
        /// A <see cref="string" /> variable to receive the results of.
        /// </param>
        /// <returns>
        /// A <see cref="bool" /> value indicating whether <b>true</b>, if parsing the numeric of a phone number succeeded; otherwise, <b>false</b>
        /// </returns>
        public static bool TryDigitsOnly(string number, out string result)
        {
            // Every failure path leaves result null, never a partial string of digits.
            result = null;
            // A null or empty number counts as failure, not as an empty digit string.
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }

            var builder = new StringBuilder(number.Length);
            for (int i = 0; i < number.Length; ++i)
            {
                char ch = number[i];
                if (ch >= '0' && ch <= '9')
                {
                    builder.Append(ch);
                }
                else
                {
                    // Separators are dropped and letters map to telephone keypad digits. For
                    // example, "1-800-FLOWERS" becomes "18003569377".
                    switch (ch)
                    {
                        // Skip white space, parenthesis and phone symbol.
                        case ' ':
                        case '(':
                        case ')':
                        // A leading '+' is dropped with the other separators, so the output cannot
                        // show that an international prefix was present.
                        case '+':
                        case '-':
                        case '.':
                            break;
                        case 'A':
                        case 'B':
                        case 'C':
                        case 'a':
                        case 'b':
                        case 'c':
                            builder.Append('2');
                            break;
                        case 'D':
                        case 'E':
                        case 'F':
                        case 'd':
                        case 'e':
                        case 'f':
                            builder.Append('3');
                            break;
                        case 'G':
                        case 'H':
                        case 'I':
                        case 'g':
                        case 'h':
                        case 'i':
                            builder.Append('4');
                            break;
                        case 'J':
                        case 'K':
                        case 'L':
                        case 'j':
                        case 'k':
                        case 'l':
                            builder.Append('5');
                            break;
                        case 'M':
                        case 'N':
                        case 'O':
                        case 'm':
                        case 'n':
                        case 'o':
                            builder.Append('6');
                            break;
                        case 'P':
                        case 'Q':
                        case 'R':
                        case 'S':
                        case 'p':
                        case 'q':
                        case 'r':
                        case 's':
                            builder.Append('7');
                            break;
                        case 'T':
                        case 'U':
                        case 'V':
                        case 't':
                        case 'u':
                        case 'v':
                            builder.Append('8');
                            break;
                        // Both 7 and 9 carry four letters each (P-S and W-Z); every other key
                        // carries three.
                        case 'W':
                        case 'X':
                        case 'Y':
                        case 'Z':
                        case 'w':
                        case 'x':
                        case 'y':
                        case 'z':
                            builder.Append('9');
                            break;
                        // Any other character, such as 'x' for an extension marker or a comma,
                        // fails the whole number.
                        default:
                            // Invalid character, no result.
                            return false;
                    }
                }
            }

            result = builder.ToString();
            return true;
        }

        /// <summary>
        /// Formats the phone number as a full, e.g. E.164, format.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> of digits that includes the country code folled by the number.
        /// </returns>
        public string AsFullNumber()
        {
            // The result is the country calling digits, a space, then Number unchanged, so it is
            // not digits only. For example, "1 555-1234".
            if (Country != null)
            {
                return Country.Digits + " " + Number;
            }
            return Number;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // An extension is appended after " x". For example, Number "555-1234" with Extension
            // "12" gives "555-1234 x12".
            return string.IsNullOrEmpty(Extension) ? Number : string.Format("{0} x{1}", Number, Extension);
        }
    }
}
