/*
 * Performs a structural email check that returns Empty, Invalid or Ok.
 */
namespace RalreLia.Helpers
{
    public class EMailValidationHelper
    {
        public enum EMailValidation : int
        {
            Ok,
            Empty,
            Invalid
        }

        public EMailValidation IsEmailEnteredValid(string emailAddressText)
        {
            if (string.IsNullOrEmpty(emailAddressText)) return EMailValidation.Empty;

            string[] parts = emailAddressText.Split('@');
            if (parts.Length != 2 || emailAddressText.Contains(" "))
            {
                return EMailValidation.Invalid;
            }

            if (parts[0].Length < 1 || parts[1].Length < 3 || parts[1].StartsWith("."))
            {
                return EMailValidation.Invalid;
            }

            // The domain must split into at least two non-empty dot labels, so "a@b..c" fails on
            // its empty middle label.
            string[] postparts = parts[1].Split('.');
            if (postparts.Length < 2)
            {
                return EMailValidation.Invalid;
            }

            foreach(string subpart in postparts)
            {
                if(string.IsNullOrEmpty(subpart))
                {
                    return EMailValidation.Invalid;
                }
            }

            return EMailValidation.Ok;
        }
    }
}
