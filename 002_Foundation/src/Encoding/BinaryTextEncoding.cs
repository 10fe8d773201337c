using System;
using System.Text;

namespace Foundation.Encoding
{
    /// <summary>
    /// Provides common capabilities for encoding binary values to textual values.
    /// </summary>
    public static class BinaryTextEncoding
    {
        /// <summary>
        /// Creates an exception stating that an invalid character was encountered at the position provided
        /// </summary>
        /// <param name="value"></param>
        /// <param name="charIndex"></param>
        public static Exception ThrowInvalidCharacter(char value, Int32 charIndex)
        {
            return new ArgumentException(string.Format("Invalid character '{0}' encountered at position {1}", value, charIndex));
        }

        /// <summary>
        /// Creates an exception stating that an invalid character was encountered at the position provided
        /// </summary>
        /// <param name="value"></param>
        /// <param name="charIndex"></param>
        public static Exception ThrowInvalidCharacter(String value, Int32 charIndex)
        {
            return new ArgumentException(string.Format("Invalid character '{0}' encountered at position {1}", value[charIndex], charIndex));
        }

        /// <summary>
        /// Filters the content to standardize the inputs of white-space and some special characters which are 
        /// not considered valid inputs in these encoding formats, but are always valid.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static String PrepareEncodedInput(String value, out int start, out int end)
        {
            start = 0;
            // end is inclusive here. Trailing '=' is stripped together with whitespace, so padding
            // is never decoded.
            end = value.Length - 1;

            //trim the left
            while (start <= end)
            {
                if (!char.IsWhiteSpace(value[start]))
                {
                    break;
                }

                start++;
            }

            //trim the remainder of the right
            while (end >= start)
            {
                // Only trailing '=' is removed. A '=' in the middle stays and later fails as an
                // invalid character.
                if (value[end] != '=' &&
                    !char.IsWhiteSpace(value[end]))
                {
                    break;
                }

                end--;
            }

            //if the end is less than the start, the entire content
            //is whitespace.
            if (end < start)
            {
                // start and end are not reset here, but end < start, so callers that compute end -
                // start get a non-positive length.
                return string.Empty;
            }

            //In this context end represents an index of the last character of
            //a string, not the index after the last character (so the index
            //is one less than a string's length to date).
            var startWhite = start + 1;

            //try to find any break in the string, i.e. "12345 11232"
            for (; startWhite < end; startWhite++)
            {
                if (char.IsWhiteSpace(value[startWhite]))
                {
                    break;
                }
            }

            //if there is no other white-space when the index reaches the end, the value
            //is what it is. Adding one to the end implies moving the index from indicating 
            //the last character of the string to the index after the end character.
            if (startWhite >= end)
            {
                // end becomes exclusive, so callers use the range from start to end of the
                // original string.
                end++;
                return value;
            }

            //the maximum value is likely all but the first and last character, so assume that length.
            //When white-space is not between two other characters, this should be ideal.
            var builder = new StringBuilder(end - start - 1);

            //add up to the break of any white-space
            builder.Append(value, start, startWhite - start);

            //move the start to the character after that boundary (good riddance)
            for (int i = startWhite + 1; i <= end; i++)
            {
                var matchWhite = value[i];

                if (!char.IsWhiteSpace(matchWhite))
                {
                    builder.Append(matchWhite);
                }
            }

            //the remainder of the end characters are just white-space, so all
            //values in the string have been added.
            start = 0;
            // The returned string has no surrounding or interior whitespace, so its whole length
            // is the range to decode.
            end = builder.Length;
            return builder.ToString();
        }
    }
}
