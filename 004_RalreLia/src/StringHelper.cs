/*
 * String extensions and app-level helpers: truncating, title-casing, XML round-tripping through
 * XmlSerializer, reading remembered biometric user names from Settings, choosing biometric toast
 * text, checking password complexity and reading resource strings. The biometric-name list is
 * stored in Settings as a string and turned back into a List<string> by Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using RalreLia.Helpers;

namespace RalreLia
{
    public static class StringHelper
    {
        public static string Truncate(this string value, int maxChars)
        {
            // The result can be up to three characters longer than maxChars because " .." is
            // appended. For example, "Checking Account" with maxChars 8 becomes "Checking ..". A
            // null value throws.
            if (value.Length > maxChars)
            {
                string newValue = value.Substring(0, maxChars) + " ..";
                return newValue;
            }
            else
            {
                return value;
            }
        }
        public static string ToTitleCase(this string str)
        {
            // The whole string is lowercased before each word's first letter is raised. For
            // example, "JOHN mcDONALD" becomes "John Mcdonald". Splitting on single spaces keeps
            // the original spacing, because each split piece gets one space back.
            string[] words = str.ToLower().Split(' ');
            string returnStr = string.Empty;
            bool fSkipPrefix = true;
            foreach (string s in words)
            {
                if (fSkipPrefix) {
                    fSkipPrefix = false;
                }
                else { 
                    returnStr += " ";
                }
                // An empty word, from a leading, trailing or doubled space, adds nothing but its
                // separator.
                if (s.Length > 0)
                    returnStr += s.Substring(0, 1).ToUpper() + s.Substring(1, s.Length - 1);
            }
            return returnStr;
        }
        public static T Deserialize<T>(this string toDeserialize)
        {
            // Parses the XML into T with XmlSerializer and throws if the text does not match T's
            // XML shape.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringReader textReader = new StringReader(toDeserialize))
            {
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }

        public static string Serialize<T>(this T toSerialize)
        {
            // Writes toSerialize as XML text, the form that Deserialize above reads back.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }
    
        public static string GetBiometricUsername()
        {
            return Settings.LastBiometricUserName;
        }
        public static List<string> GetBiometricsUserNames()
        {
            List<string> userNames = new List<string>();
            try
            {
             
                // An empty setting gives an empty list without parsing. Any parse failure is
                // swallowed, so callers get an empty list instead of an exception.
                var sList = Settings.BiometricUserNames;
                if (!String.IsNullOrEmpty(sList))
                    userNames = StringHelper.Deserialize<List<string>>(sList);
            }
            catch
            { }
            return userNames;
        }
        public static string GetBioToastTitle(bool bEnabled = true)
        {
            string.Format("App.BiometricsType = [{0}]", App.BiometricsType);

            string sTitle;
            // The enabled or disabled text is chosen by matching App.BiometricsType against the
            // Touch ID, Face ID and fingerprint names. Any other type gets the generic biometrics
            // text.
            if (bEnabled)
            {
                if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
                    sTitle = BiometricsResources.TouchIDEnabledText;
                else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
                    sTitle = BiometricsResources.FaceIDEnabledText;
                else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
                    sTitle = BiometricsResources.FingerprintsEnabledText;
                else
                    sTitle = BiometricsResources.BiometricsEnabledText;
            }
            else
            {
                if (App.BiometricsType.Equals(BiometricsResources.TouchIDText))
                    sTitle = BiometricsResources.TouchIDDisabledText;
                else if (App.BiometricsType.Equals(BiometricsResources.FaceIDText))
                    sTitle = BiometricsResources.FaceIDDisabledText;
                else if (App.BiometricsType.Equals(BiometricsResources.FingerprintsText))
                    sTitle = BiometricsResources.FingerprintsDisabledText;
                else
                    sTitle = BiometricsResources.BiometricsDisabledText;
            }
            return sTitle;
        }
        public static bool ValidatePassword(string passwordEntry)
        {
            // Counts how many of four character classes appear, and any three are enough. The
            // fourth pattern comes from AppResources. For example, "Abc123" passes uppercase,
            // lowercase and digit, so it is accepted whatever the fourth pattern matches.
            int passedRegex = 0;
            if (Regex.Match(passwordEntry, "[A-Z]").Success)
                passedRegex++;
            if (Regex.Match(passwordEntry, "[a-z]").Success)
                passedRegex++;
            if (Regex.Match(passwordEntry, "[0-9]").Success)
                passedRegex++;
            if (Regex.Match(passwordEntry, AppResources.PasswordComplexityRegexMask).Success)
                passedRegex++;
            return passedRegex >= 3;
        }

        /// <summary>
        /// Looks the key up in the app's string table (AppResources, in its current culture); a key
        /// the table does not hold gives the key itself.
        /// </summary>
        public static string ToLocalizedString(this string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
        }

        /// <summary>
        /// Reads the key's entry in the app's string table as a whole number; a missing or
        /// non-numeric entry gives 0.
        /// </summary>
        public static int ToResourceInt(this string key)
        {
            // The entry is read with the invariant culture rather than AppResources.Culture, so a
            // localized resource file cannot change the number. It is also parsed with invariant
            // rules, so culture-specific digit grouping does not apply.
            int.TryParse(AppResources.ResourceManager.GetString(key, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
            return value;
        }
    }
}
