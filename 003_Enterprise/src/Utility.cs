/*
 * Static helpers shared across the library: a process-start timestamp and DateTime checks,
 * URL-safe base64 encoding and decoding, a packed integer version number, reflection lookups that
 * walk base types, GUIDs built from integers, base32 encoding and an email address normalizer. A
 * few build on each other: FromBase64Url delegates to FromBase64Mixed, the Guid overloads reuse
 * the byte-array ones, the reflection lookups recurse up the base-type chain, and
 * ValidateEmailAddress splits an address and hands its halves to ValidateLocalPart and
 * ValidateDomainPart. The startup time and the base32 alphabet are set during type initialization.
 */
using Enterprise.Serialization;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Enterprise
{
    public static class Utility
    {
        /// <summary>
        /// Bits per input byte and per base32 output digit, used by ToBase32String.
        /// </summary>
        private const int IN_BYTE_SIZE = 8;
        private const int OUT_BYTE_SIZE = 5;
        /// <summary>
        /// Special characters accepted unquoted in an email local part by ValidateLocalPart.
        /// </summary>
        private const string _allowedSmtpCharacters = "!#$%&'*+-/=?^_`{|}~";
        /// <summary>
        /// Set once when Utility is initialized, in UTC and truncated to whole seconds by
        /// NoPrecision.
        /// </summary>
        private static readonly DateTime _applicationStartup = NoPrecision(DateTime.UtcNow);

        public static DateTime StartupTime
        {
            get { return _applicationStartup; }
        }
        /// <summary>
        /// Compares dates only, so any time of day on the first representable day counts; IsMaximum
        /// does the same for the last day.
        /// </summary>
        public static bool IsMinimum(this DateTime instance)
        {
            return instance.Date == DateTime.MinValue.Date;
        }
        public static bool IsMaximum(this DateTime instance)
        {
            return instance.Date == DateTime.MaxValue.Date;
        }
        /// <summary>
        /// Keeps whole seconds and the original Kind while dropping the fraction: 10:15:30.750
        /// becomes 10:15:30.
        /// </summary>
        public static DateTime NoPrecision(this DateTime instance)
        {
            int seconds = (int)instance.TimeOfDay.TotalSeconds;
            return DateTime.SpecifyKind(instance.Date.AddSeconds(seconds), instance.Kind);
        }
        /// <summary>
        /// Produces unpadded URL-safe base64: standard base64 with trailing '=' removed and '+' and
        /// '/' replaced by '-' and '_'. Bytes FB FF encode to "+/8=" and come out as "-_8". Null
        /// returns null and an empty array an empty string.
        /// </summary>
        public static string ToBase64Url(this byte[] value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.Length == 0)
            {
                return string.Empty;
            }

            string input = Convert.ToBase64String(value);
            int length = input.Length;

            // Counts back past the padding so that length ends at the last non-'=' character and
            // only meaningful characters are copied.
            for (; length > 0; length--)
            {
                if (input[length - 1] != '=')
                {
                    break;
                }
            }

            char[] result = new char[length];

            for (int i = 0; i < length; i++)
            {
                switch (input[i])
                {
                    case '+':
                        result[i] = '-';
                        break;
                    case '/':
                        result[i] = '_';
                        break;
                    default:
                        result[i] = input[i];
                        break;
                }
            }

            return new string(result);
        }
        /// <summary>
        /// Sixteen bytes in Guid.ToByteArray order encode to 24 characters, so the result is always
        /// 22 after the two pad characters are trimmed.
        /// </summary>
        public static string ToBase64Url(this Guid value)
        {
            return ToBase64Url(value.ToByteArray());
        }
        public static byte[] FromBase64Url(string value)
        {
            return FromBase64Mixed(value);
        }
        /// <summary>
        /// Accepts both the URL-safe and the standard alphabet, mapping '-' and '_' back to '+' and
        /// '/' and restoring missing padding. "-_8" is padded to "+/8=" and decodes to FB FF; null
        /// returns null and an empty string an empty array.
        /// </summary>
        public static byte[] FromBase64Mixed(this string value)
        {
            if (value == null)
            {
                return null;
            }
            if (value.Length == 0)
            {
                return new byte[0];
            }

            int padChars = 0;

            // Padding is added only when the input does not already end in '='; (4 - length % 4) %
            // 4 gives 1 for length 3, 2 for length 2 and 0 for a multiple of four.
            if (value[value.Length - 1] != '=')
            {
                padChars = (4 - (value.Length % 4)) % 4;
            }

            char[] result = new char[value.Length + padChars];

            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '-':
                        result[i] = '+';
                        break;
                    case '_':
                        result[i] = '/';
                        break;
                    default:
                        result[i] = value[i];
                        break;
                }
            }

            for (int i = value.Length; i < result.Length; i++)
            {
                result[i] = '=';
            }

            // A character outside both alphabets, or a length that cannot form whole base64
            // groups, makes this library call throw FormatException.
            return Convert.FromBase64CharArray(result, 0, result.Length);
        }
        public static int GetSimpleVersion(DateTime from, byte revision = 0)
        {
            // Passes the date's year and day of year; the time of day is ignored.
            return GetSimpleVersion((ushort)from.Year, (ushort)from.DayOfYear, revision);
        }
        /// <summary>
        /// Packs year into bits 17 and up, day of year into bits 8 to 16 (masked to 9 bits, enough
        /// for 366) and revision into bits 0 to 7. Year 1, day 2, revision 3 gives (1 &lt;&lt; 17)
        /// | (2 &lt;&lt; 8) | 3 = 131587; a DateTime year, at most 9999, keeps the result positive.
        /// </summary>
        public static int GetSimpleVersion(ushort year, ushort dayOfYear, byte revision = 0)
        {
            return (year << 17) | ((dayOfYear & 0x01FF) << 8) | revision;
        }
        /// <summary>
        /// Returns the first method declared with this name whose parameter types equal the given
        /// types exactly and in order; no conversions or base-class parameter types count. If none
        /// matches, the search moves to the base type, stopping before object and ValueType, and
        /// returns null when the chain ends.
        /// </summary>
        public static MethodInfo GetMethod(this TypeInfo type, string name, params Type[] arguments)
        {
            foreach (MethodInfo method in type.GetDeclaredMethods(name))
            {
                ParameterInfo[] parameters = method.GetParameters();

                if (parameters.Length == arguments.Length)
                {
                    // match is set true on the first differing parameter type; the method is
                    // returned only when it stays false, meaning every type matched.
                    bool match = false;

                    for (int i = 0; i < parameters.Length; i++)
                    {
                        if (parameters[i].ParameterType != arguments[i])
                        {
                            match = true;
                            break;
                        }
                    }

                    if (!match)
                    {
                        return method;
                    }
                }
            }

            if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
            {
                return GetMethod(type.BaseType.GetTypeInfo(), name, arguments);
            }

            return null;
        }
        /// <summary>
        /// Looks for a property declared on each type in turn, walking base types as GetMethod
        /// does; the declaration nearest the given type wins, so a redeclared property hides its
        /// base version.
        /// </summary>
        public static MemberInfo GetProperty(this TypeInfo type, string name)
        {
            MemberInfo member = type.GetDeclaredProperty(name);

            if (member != null)
            {
                return member;
            }
            else
            {
                if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
                {
                    return GetProperty(type.BaseType.GetTypeInfo(), name);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Same base-type walk as GetProperty, for fields.
        /// </summary>
        public static MemberInfo GetField(this TypeInfo type, string name)
        {
            MemberInfo member = type.GetDeclaredField(name);

            if (member != null)
            {
                return member;
            }
            else
            {
                if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
                {
                    return GetField(type.BaseType.GetTypeInfo(), name);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The first IsDataAssemblyAttribute found decides through its IsDataAssembly flag; an
        /// assembly without one returns false.
        /// </summary>
        public static bool UsesEnterpriseCore(this Assembly assembly)
        {
            foreach (Attribute attr in assembly.GetCustomAttributes())
            {
                if (attr is IsDataAssemblyAttribute)
                {
                    return ((IsDataAssemblyAttribute)attr).IsDataAssembly;
                }
            }
            return false;
        }
        /// <summary>
        /// Passes format and provider through only for IFormattable values; other objects use their
        /// plain ToString, and a null instance throws NullReferenceException.
        /// </summary>
        public static string ToString(object instance, string format, IFormatProvider formatProvider)
        {
            if (instance is IFormattable)
            {
                return ((IFormattable)instance).ToString(format, formatProvider);
            }
            return instance.ToString();
        }

        #region GUID/UUID Utilities

        /// <summary>
        /// Copies the integer's bytes, in machine byte order, into the first four of sixteen zero
        /// bytes; on a little-endian machine 1 becomes 00000001-0000-0000-0000-000000000000.
        /// </summary>
        public static Guid ToGuid(int value)
        {
            byte[] bytes = new byte[0x10];
            BitConverter.GetBytes(value).CopyTo(bytes, 0);
            return new Guid(bytes);
        }
        /// <summary>
        /// Same layout with eight bytes, which fill the first three groups of the GUID.
        /// </summary>
        public static Guid ToGuid(long value)
        {
            byte[] bytes = new byte[0x10];
            BitConverter.GetBytes(value).CopyTo(bytes, 0);
            return new Guid(bytes);
        }

        #endregion

        #region Base32 Utilities

        /// <summary>
        /// RFC 4648 base32 alphabet, where each character stands for a 5-bit value from 0 to 31.
        /// </summary>
        private static char[] _base32alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".ToCharArray();
        /// <summary>
        /// Encodes five bits at a time, most significant bit first, without '=' padding; index is
        /// the bit offset within data[i]. A lone byte FF yields digit 31, then its last 3 bits
        /// shifted up over zeros, 28, giving "74". An empty array gives an empty string and null
        /// throws.
        /// </summary>
        public static string ToBase32String(byte[] data)
        {
            int i = 0;
            int index = 0;
            int digit = 0;
            int currentByte;
            int nextbyte;

            // The output is ceil(8 × length / 5) characters, for example 2 for one byte, so this
            // capacity slightly over-allocates.
            StringBuilder result = new StringBuilder((data.Length + 7) * IN_BYTE_SIZE / OUT_BYTE_SIZE);
            while (i < data.Length)
            {
                currentByte = (data[i] >= 0) ? (data[i]) : (data[i] + 256); // convert to unsigned byte

                // When fewer than five bits remain in the current byte (offset above 3), the digit
                // borrows the top bits of the next byte, or zeros past the end of the data.
                if (index > (8 - OUT_BYTE_SIZE))
                {                                                           // extract some bits but not all of the last byte in the block
                    if ((i + 1) < data.Length)
                    {                                                       // if it's the last block get only the last byte
                        nextbyte = (data[i + 1] >= 0) ? (data[i + 1]) : (data[i + 1] + 256);
                    }
                    else
                    {
                        nextbyte = 0;
                    }
                    digit = currentByte & (0xFF >> index);                  // use only the left over bits
                    index = (index + OUT_BYTE_SIZE) % IN_BYTE_SIZE;         // advance the bit index into the next byte
                    digit <<= index;                                        // shift those bits more than 8 bits
                    digit |= nextbyte >> (IN_BYTE_SIZE - index);            // combine the bits
                    i++;
                }
                else
                {                                                           // extract without processing the next byte
                    digit = (currentByte >> (IN_BYTE_SIZE - (index + OUT_BYTE_SIZE))) & 0x1F;
                    index = (index + OUT_BYTE_SIZE) % IN_BYTE_SIZE;         // setup for the next round
                    if (index == 0)
                    {                                                       // finished the data block
                        i++;
                    }
                }
                result.Append(_base32alphabet[digit]);
            }
            return result.ToString();
        }

        #endregion

        /// <summary>
        /// Returns the trimmed address with its domain lowercased, or null when any check fails;
        /// the local part keeps its case. Splitting at the last '@' lets a quoted local part
        /// contain '@'.
        /// </summary>
        public static string ValidateEmailAddress(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return null;
            }

            address = address.Trim();

            if (address.Length > 256)                                       // The full address must be 256 characters or less
            {
                return null;
            }

            int delimPosition = address.LastIndexOf('@');

            if (delimPosition < 1 || delimPosition == address.Length - 1)   // The delimiter shall be not found or exist outside of the address (first/last)
            {
                return null;
            }

            string localPart = address.Substring(0, delimPosition);
            // Lowercasing happens before validation, so ValidateDomainPart only needs to accept
            // lowercase letters.
            string domainPart = address.Substring(delimPosition + 1).ToLowerInvariant();

            if (!ValidateLocalPart(localPart) || !ValidateDomainPart(domainPart))
            {
                return null;
            }

            return localPart + "@" + domainPart;
        }
        /// <summary>
        /// Single pass tracking quote and escape state. Outside quotes, letters, digits, single
        /// inner dots and the listed special characters pass; a backslash lets the next character
        /// pass unchecked, and a '"' opens a quoted run in which any non-control character, spaces
        /// included, passes until a '"' not preceded by a backslash closes it.
        /// </summary>
        private static bool ValidateLocalPart(string part)
        {
            if (string.IsNullOrEmpty(part) || part.Length > 64)             // The local part must be 64 characters or less
            {
                return false;
            }

            // the following implementation attempts to address both SMTP and QED conventions (dot atom text / quoted string)
            // this will invariably permit some addresses that are illegal under the QED quote atom restrictions but are valid under SMTP

            char lastCharacter = '\0';
            char currentCharacter = '\0';
            bool isEscaped = false;
            bool isQuoted = false;

            for (int i = 0; i < part.Length; i++)
            {
                lastCharacter = currentCharacter;
                currentCharacter = part[i];

                // Checked before the escape and quote states, so an escaped or quoted control
                // character is still rejected.
                if (char.IsControl(currentCharacter))                       // no control characters allowed in either form
                {
                    return false;
                }

                if (isEscaped)
                {
                    isEscaped = false;
                    continue;
                }
                if (isQuoted)
                {
                    if (currentCharacter == '"' && lastCharacter != '\\')
                    {
                        isQuoted = false;
                    }
                    continue;
                }

                if (currentCharacter >= 'a' && currentCharacter <= 'z')     // lowercase characters
                {
                    continue;
                }
                if (currentCharacter >= 'A' && currentCharacter <= 'Z')     // uppercase characters
                {
                    continue;
                }
                if (currentCharacter >= '0' && currentCharacter <= '9')     // digits
                {
                    continue;
                }

                if (currentCharacter == '.')                                // inline delimiter (cannot be first or last, or in a sequence)
                {
                    if (currentCharacter == lastCharacter)                  // cannot be adjacent to itself
                    {
                        return false;
                    }
                    if (i == 0 || i == part.Length - 1)                     // cannot be first or last
                    {
                        return false;
                    }
                    continue;
                }

                bool smtpAtomic = false;
                for (int x = 0; x < _allowedSmtpCharacters.Length; x++)
                {
                    if (currentCharacter == _allowedSmtpCharacters[x])
                    {
                        smtpAtomic = true;
                        break;
                    }
                }

                if (smtpAtomic)
                {
                    continue;
                }

                if (currentCharacter == '\\')                               // escape sequence (ex \\)
                {
                    isEscaped = true;
                    continue;
                }
                if (currentCharacter == '"')                                // quotes (required if the value contains a space)
                {
                    isQuoted = true;                                        // inner spaces are allowed while this is true
                    continue;
                }

                return false;
            }
            // A part that ends inside an open quote or right after a backslash is rejected, for
            // example a"b.
            return !(isQuoted || isEscaped);
        }
        /// <summary>
        /// Accepts only lowercase letters, digits, '-', '_' and dots that are neither first, last
        /// nor doubled, over 2 to 255 characters; uppercase fails here, so direct callers must
        /// lowercase first. Hyphens and underscores may appear anywhere, including at the start of
        /// a label.
        /// </summary>
        private static bool ValidateDomainPart(string part)
        {
            if (string.IsNullOrEmpty(part) || part.Length > 255 || part.Length < 2)     // The domain part must be between 2 and 255 characters inclusively
            {
                return false;
            }

            char lastCharacter = '\0';
            char currentCharacter = '\0';

            for (int i = 0; i < part.Length; i++)
            {
                lastCharacter = currentCharacter;
                currentCharacter = part[i];

                if (currentCharacter >= 'a' && currentCharacter <= 'z')     // lowercase characters
                {
                    continue;
                }
                if (currentCharacter >= '0' && currentCharacter <= '9')     // digits
                {
                    continue;
                }

                switch (currentCharacter)
                {
                    case '-':                                               // hyphen
                        continue;
                    case '_':                                               // underscore
                        continue;
                    default:
                        break;
                }

                if (currentCharacter == '.')                                // inline delimiter (cannot be first or last, or in a sequence)
                {
                    if (currentCharacter == lastCharacter)                  // cannot be adjacent to itself
                    {
                        return false;
                    }
                    if (i == 0 || i == part.Length - 1)                     // cannot be first or last
                    {
                        return false;
                    }
                    continue;
                }

                return false;
            }
            return true;
        }
    }
}
