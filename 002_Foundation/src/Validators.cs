/*
 * Checks host-like names and e-mail addresses by scanning characters by hand. IsValidUri accepts
 * one token of letters, digits and non-adjacent '-', '_' or '.' separators, with spaces allowed
 * around it. ValidateEmailAddress trims the address and splits it at the last '@'. It checks the
 * local part with quoting and escaping, and the domain as lowercase labels or a bracketed IP
 * literal. It returns the rebuilt address or null.
 */
namespace Foundation
{
    using System;
    using System.Net;

    public static class Validators
    {
        /// <summary>
        /// Symbols allowed unquoted in the local part, besides letters, digits and non-adjacent
        /// dots.
        /// </summary>
        private const string _allowedSmtpCharacters = "!#$%&'*+-/=?^_`{|}~";
        
        public static bool IsValidUri(string uri, int maxLength)
        {
            if (string.IsNullOrEmpty(uri)) { return false; }

            int start, cursor = 0;
            // Leading spaces are skipped, and a string of only spaces is rejected.
            while (cursor < uri.Length) { if (uri[cursor] != ' ') { break; } cursor++; }
            if (cursor == uri.Length) { return false; }
            
            start = cursor;
            // True exactly when the previous character was '-', '_' or '.', so "a..b" or "a-_b"
            // fails, while a separator at either end of the token still passes.
            var ContainsIllegalCharacters = false;
            for (; cursor < uri.Length; cursor++)
            {
                char ch = uri[cursor];
                if (ch >= 'a' && ch <= 'z')
                {
                    ContainsIllegalCharacters = false;
                    continue;
                }

                if (ch >= 'A' && ch <= 'Z')
                {
                    ContainsIllegalCharacters = false;
                    continue;
                }

                if (ch >= '0' && ch <= '9')
                {
                    ContainsIllegalCharacters = false;
                    continue;
                }

                switch (ch)
                {
                    case '-':
                    case '_':
                    case '.':
                        if (ContainsIllegalCharacters) { return false; }
                        ContainsIllegalCharacters = true;
                        continue;
                }

                if (ch == ' ') { break; }
                return false;
            }

            // maxLength counts only the token, not the spaces around it.
            if ((cursor - start) > maxLength)       { return false; }

            // The scan stops early only on a space, so everything after the token must be spaces:
            // "ab  " passes, "a b" fails.
            if(cursor < uri.Length)
            {
                if(uri[cursor] == ' ')
                {
                    for(; cursor < uri.Length; cursor++)
                    {
                        if(uri[cursor] != ' ') { return false; }
                    }
                }
            }

            return true;
        }
        public static string ValidateEmailAddress(string address)
        {
            if (string.IsNullOrEmpty(address)) { return null; }

            address = address.Trim();
            if (address.Length > 256) { return null; }

            // Splitting at the last '@' lets a quoted local part contain '@' itself.
            var atsignlocation = address.LastIndexOf('@');
            if (atsignlocation < 1) { return null; }
            if (atsignlocation == (address.Length - 1)) { return null; }

            var local = address.Substring(0, atsignlocation);
            // Only the domain is lowercased, which ValidateDomainPart needs because it rejects
            // uppercase; the local part keeps its case.
            var domain = address.Substring(atsignlocation + 1).ToLowerInvariant();

            if (!ValidateLocalPart(local))   { return null; }
            if (!ValidateDomainPart(domain)) { return null; }

            return $"{local}@{domain}";
        }

        private static bool ValidateLocalPart(string part)
        {
            if (string.IsNullOrEmpty(part)) { return false; }
            if (part.Length > 64) { return false; }

            var precede = '\0';
            var current = '\0';

            bool isEscaped = false;
            bool isQuoted = false;
            for (int i = 0; i < part.Length; i++)
            {
                precede = current;
                current = part[i];
                // Control characters fail even inside quotes or after a backslash.
                if (char.IsControl(current)) { return false; }

                // The character after a backslash is taken as is. Inside quotes every other
                // character passes until a '"' not preceded by a backslash closes the quote.
                if (isEscaped) { isEscaped = false; continue; }
                else if(isQuoted) { if (current == '\"' && precede != '\\') { isQuoted = false; } continue; }

                if ((current >= 'a') && (current <= 'z')) { continue; }
                if ((current >= 'A') && (current <= 'Z')) { continue; }
                if ((current >= '0') && (current <= '9')) { continue; }

                if (current == '.')
                {
                    // Dots may not repeat or sit at either end, so "a..b" and ".a" fail.
                    if (current == precede) { return false; }
                    if ((i == 0) || (i == (part.Length - 1))) { return false; }
                    continue;
                }

                bool valid = false;
                for (int j = 0; j < _allowedSmtpCharacters.Length; j++)
                {
                    if(current == _allowedSmtpCharacters[j])
                    {
                        valid = true;
                        break;
                    }
                }
                if(valid == false)
                {
                    if(current == '\\')
                    {
                        isEscaped = true;
                    }
                    else if (current == '\"')
                    {
                        isQuoted = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // An escape or a quote still open at the end fails the part.
            if (!isEscaped && !isQuoted) { return true; }
            return false;
        }
        private static bool ValidateDomainPart(string part)
        {
            if (string.IsNullOrEmpty(part)) { return false; }
            if ((part.Length > 255) || (part.Length < 2)) { return false; }
            // If this is an IP address within the square brackets, validate it as such.
            if ((part[0] == '[') && (part[part.Length - 1] == ']'))
            {
                return IPAddress.TryParse(part.Substring(1, part.Length - 2), out IPAddress ip);
            }

            var precede = '\0';
            var current = '\0';

            for (int i = 0; i < part.Length; i++)
            {
                precede = current;
                current = part[i];
                // No dot is required, so a single label like "localhost" passes, and '-' and '_'
                // may appear anywhere.
                if ((current >= 'a') && (current <= 'z')) { continue; }
                if ((current >= '0') && (current <= '9')) { continue; }
                switch (current)
                {
                    case '-': continue;
                    case '_': continue;
                    case '.':
                        if (current == precede) { return false; }
                        if ((i == 0) || (i == (part.Length - 1))) { return false; }
                        continue;
                }

                return false;
            }

            return true;
        }
    }
}
