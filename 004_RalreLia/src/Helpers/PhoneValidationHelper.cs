using System.Linq;

namespace RalreLia.Helpers
{
    public class PhoneValidationHelper
    {
        public enum PhoneValidation : int
        {
            Valid,
            Empty,
            DigitsIncorrect
        }

        /// <summary>
        /// Counts only the digits of the entered text, so "(713) 555-0100" has 10. The digits are
        /// handed back through phoneDigits whatever the result.
        /// </summary>
        public PhoneValidation IsPhoneNumberEnteredValid(string phoneNumberText, out string phoneDigits, int maxDigits, int minDigits)
        {
            phoneDigits = new string((phoneNumberText ?? string.Empty).Where(char.IsDigit).ToArray());

            if (string.IsNullOrWhiteSpace(phoneNumberText)) return PhoneValidation.Empty;

            if (phoneDigits.Length < minDigits || phoneDigits.Length > maxDigits)
            {
                return PhoneValidation.DigitsIncorrect;
            }

            return PhoneValidation.Valid;
        }
    }
}
