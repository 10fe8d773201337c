namespace Core.Contacts.vNext
{
    using System;
    using System.Text;

    using Bank.Online.Contacts;
    using Bank.Online.Geography;

    using Enterprise;
    using Enterprise.Serialization;

    /// <summary>
    /// Information about a telephone number; used when there aren't any anomalies.
    /// </summary>
    [DataRoot("phone")]
    public class PhoneNumber : ContactInformation, IPhoneNumber
    {
        #region Properties

        /// <summary>
        /// Gets the telephone number information after parsing and validation.
        /// </summary>
        [DataProperty("number", DataSetType.Sync, DataSetType.None)]
        public string Number { get; set; }


        /// <summary>
        /// Gets a value indicating whether or not the telephone number is eligigle to receive SMS messages.
        /// </summary>
        [DataProperty("is_sms_eligible", DataSetType.Sync, DataSetType.None)]
        public bool? IsSMSEligible { get; set; }


        /// <summary>
        /// Gets the country-code that the <see cref="Number"/> is associated with.
        /// </summary>
        [DataProperty("country_code", DataSetType.Sync, DataSetType.Online)]
        public CountryCallingCode Country
        {
            // A null Country makes FormattedNumber and AsFullNumber return the bare Number.
            get; set;
        }


        /// <summary>
        /// Gets the telephone line-type.
        /// </summary>
        [DataAttribute("line_type", DataSetType.Sync)]
        public Enum<PhoneLineType> LineType { get; set; }


        /// <summary>
        /// Gets what the phone will be used for.
        /// </summary>
        [DataAttribute("usage_type", DataSetType.Sync)]
        public Enum<ContactUsageType> UsageType { get; set; }


        /// <summary>
        /// Gets the value from <see cref="Number"/> where all non-numeric characters are removed or converted; for example "1.234-abc-5555" becomes "12342225555".
        /// </summary>
        public string Digits
        {
            // The result is null when Number is null, empty or holds a character outside the
            // accepted set. Callers must handle null rather than expect an empty string.
            get { return PhoneNumber.GetDigitsOnly(Number); }
        }


        /// <summary>
        /// Gets the value from <see cref="Number"/> prefixed with the country-code when the country is not "1".
        /// </summary>
        public string FormattedNumber
        {
            // The number is computed on each read from Country and Number, so it always reflects
            // their current values.
            get { return PhoneNumber.AsFormattedNumber(Country, Number); }
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// Gets the telephone number prefixed with "+" and the country digits when the country is not "1"; otherwise the number as it is.
        /// </summary>
        /// <param name="country">The country the number is associated with.</param>
        /// <param name="number">The number to format based on the selected country.</param>
        /// <returns>The value of <paramref name="number"/> prefixed with the digits of the specified <paramref name="country"/>, or the original value.</returns>
        public static string AsFormattedNumber(CountryCallingCode country, string number)
        {
            // Country.Digits must not be null when a country is set, because it is compared
            // directly. Numbers for country "1" are returned without a prefix.
            if ((country != null) && (!country.Digits.Equals("1")))
            {
                // For example, Digits "44" with number "20 7946 0000" gives "+44 20 7946 0000".
                // The number itself is not reformatted.
                return "+" + country.Digits + " " + number;
            }
            return number;
        }


        /// <summary>
        /// Gets a telephone number as digits only, for example "1.234-abc-5555" becomes "12342225555".
        /// </summary>
        /// <param name="number">A value to convert into a telehpone number.</param>
        /// <param name="validate">A value indicating whether or not an exception is thrown when the value contains invalid characters.</param>
        /// <returns>The value of <paramref name="number"/> as digits, or <c>null</c> if <paramref name="number"/> is not a valid telephone number.</returns>
        public static string GetDigitsOnly(string number, bool validate = false)
        {
            // When validate is false, a failure does not throw and Result is returned as null.
            if (!PhoneNumber.TryDigitsOnly(number, out string Result) && validate)
            {
                // The thrown exception carries no parameter name; only the message identifies the
                // cause.
                throw new ArgumentException("Phone number contains invalid characters.");
            }
            return Result;
        }


        /// <summary>
        /// Converts a telephone number to one that consists of digits only.
        /// </summary>
        /// <param name="number">The phone number to convert.</param>
        /// <param name="result">The formatted result.</param>
        /// <returns>A value indicating whether <paramref name="result"/> is parsable.</returns>
        public static bool TryDigitsOnly(string number, out string result)
        {
            // The result is null on every failure path, so callers can test either the return
            // value or the result.
            result = null;
            // Null or empty input is a failure rather than an empty digit string.
            if (String.IsNullOrEmpty(number))
            {
                return false;
            }

            // The output can never be longer than the input, because each input character yields
            // at most one digit.
            StringBuilder PhoneNumber = new StringBuilder(number.Length);
            for (int i = 0; i < number.Length; i++)
            {
                char Character = number[i];

                // Copy any numeric value in the string
                if ((Character >= '0') && (Character <= '9'))
                {
                    PhoneNumber.Append(Character);
                }

                // Completely ignore any white-spacing or punctuation
                else if ((Character == ' ')
                      || (Character == '.') || (Character == '(') || (Character == ')')
                      || (Character == '+') || (Character == '-'))
                { }

                // Convert the alphabetic characters to their numeric value
                else if ((Character == 'a') || (Character == 'b') || (Character == 'c')
                      || (Character == 'A') || (Character == 'B') || (Character == 'C')) { PhoneNumber.Append('2'); }
                else if ((Character == 'd') || (Character == 'e') || (Character == 'f')
                      || (Character == 'D') || (Character == 'E') || (Character == 'F')) { PhoneNumber.Append('3'); }
                else if ((Character == 'g') || (Character == 'h') || (Character == 'i')
                      || (Character == 'G') || (Character == 'H') || (Character == 'I')) { PhoneNumber.Append('4'); }
                else if ((Character == 'j') || (Character == 'k') || (Character == 'l')
                      || (Character == 'J') || (Character == 'K') || (Character == 'L')) { PhoneNumber.Append('5'); }
                else if ((Character == 'm') || (Character == 'n') || (Character == 'o')
                      || (Character == 'M') || (Character == 'N') || (Character == 'O')) { PhoneNumber.Append('6'); }
                else if ((Character == 'p') || (Character == 'q') || (Character == 'r') || (Character == 's')
                      || (Character == 'P') || (Character == 'Q') || (Character == 'R') || (Character == 'S')) { PhoneNumber.Append('7'); }
                else if ((Character == 't') || (Character == 'u') || (Character == 'v')
                      || (Character == 'T') || (Character == 'U') || (Character == 'V')) { PhoneNumber.Append('8'); }
                else if ((Character == 'w') || (Character == 'x') || (Character == 'y') || (Character == 'z')
                      || (Character == 'W') || (Character == 'X') || (Character == 'Y') || (Character == 'Z')) { PhoneNumber.Append('9'); }

                // Otherwise everything else is invalid
                else { return false; }
            }
            // Input made only of separators, such as "( ) -", succeeds with an empty string.
            result = PhoneNumber.ToString();
            return true;
        }


        /// <summary>
        /// Gets the phone number includeding the country-code; not formatted based on convention.
        /// </summary>
        /// <returns>A string which includes the entire phone number including country information; otherwise the unformatted number alone.</returns>
        public string AsFullNumber()
        {
            // Unlike FormattedNumber, this always prefixes the country digits, including "1", and
            // uses no "+". For example, "1" and "555 0100" give "1 555 0100".
            if (Country != null)
            {
                return Country.Digits + " " + Number;
            }
            return Number;
        }

        #endregion Methods
    }
}
