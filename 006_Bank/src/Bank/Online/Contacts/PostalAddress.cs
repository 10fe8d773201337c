namespace Bank.Online.Contacts
{
    using Enterprise.Geography;
    using Enterprise.Serialization;
    using Geography;
    using System;
    using System.Text;

    /// <summary>
    /// Represents a postal address contact point.
    /// </summary>
    [DataRoot("postal_address")]
    public class PostalAddress : ContactPoint
    {
        /// <summary>
        /// Gets the address in a consolodated presentation format.
        /// </summary>
        [DataProperty("formatted_address", DataSetType.Always, DataSetType.Never)]
        public string FormattedAddress { get; protected internal set; }

        /// <summary>
        /// Gets the geographic coordinates of the contact point.
        /// </summary>
        [DataProperty("coordinates", DataSetType.Always, DataSetType.Never)]
        public GeographicPoint Coordinates { get; protected internal set; }

        /// <summary>
        /// Gets the street.
        /// </summary>
        [DataProperty("street", DataSetType.Always, DataSetType.Never)]
        public string Street { get; protected internal set; }

        /// <summary>
        /// Gets the locator assigned by a postal service.
        /// </summary>
        [DataProperty("postal_code", DataSetType.Always, DataSetType.Never)]
        public string PostalCode { get; protected internal set; }

        /// <summary>
        /// Gets the city or town of the address.
        /// </summary>
        [DataProperty("place", DataSetType.Always, DataSetType.Never)]
        public PlaceDetail Place { get; protected internal set; }

        /// <summary>
        /// Gets the state or province of the city of the address.
        /// </summary>
        [DataProperty("region", DataSetType.Always, DataSetType.Never)]
        public RegionDetail Region { get; protected internal set; }

        /// <summary>
        /// Gets the country of the address.
        /// </summary>
        [DataProperty("country", DataSetType.Always, DataSetType.Never)]
        public RegionDetail Country { get; protected internal set; }

        /// <summary>
        /// Determines whether this address is classified as a post-office box address.
        /// </summary>
        /// <value>
        /// A <see cref="bool"/> that indicates whether the address is a post-office box address.
        /// </value>
        public bool IsPostOfficeBox()
        {
            return IsPostOfficeBox(Street);
        }

        /// <summary>
        /// Determines whether this address is classified as a post-office box address.
        /// </summary>
        /// <value>
        /// A <see cref="bool"/> that indicates whether the address is a post-office box address.
        /// </value>
        public static bool IsPostOfficeBox(string line)
        {
            // A null or empty street is never treated as a box address.
            if (string.IsNullOrEmpty(line))
            {
                return false;
            }

            // Simple pattern search for "BOX", "P.O. BOX", etc.
            char ch = '\0';
            for (int i = 0; i < line.Length; ++i)
            {
                // ch holds the previous character, and '\0' marks the start of the line. A
                // candidate is only tried at the start of a word that begins with P or B.
                if (char.IsWhiteSpace(ch) || ch == '\0')
                {
                    char upper = char.ToUpper(line[i]);
                    if (upper == 'P' || upper == 'B')
                    {
                        // The helper may move i forward past the letters it read, or back to just
                        // before a 'B'.
                        if (IsPostOfficeBox(line, ref i))
                        {
                            return true;
                        }
                    }
                }
                // The helper can leave i at line.Length, so this guard avoids reading past the
                // end.
                if (i < line.Length)
                {
                    ch = line[i];
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether this address is classified as a post-office box address.
        /// </summary>
        /// <param name="line">
        /// The line to check and parse.
        /// </param>
        /// <param name="index">
        /// A <see cref="int"/> character position in <paramref name="line"/>; at which the string, B-O-X or P-O-BOX, probably sits.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/> that indicates whether the address is a post-office box address for the given line the point of parsing.
        /// </returns>
        private static bool IsPostOfficeBox(string line, ref int index)
        {
            StringBuilder word = new StringBuilder();
            // This stays true unless a character that is not a letter and not a separator ends the
            // run. Such a character is typically the box number, as in "P.O. Box 12".
            bool skipped = true;
            int start = index, typeing = index;

            // Collect the letters at hand.
            while (index < line.Length)
            {
                char ch = line[index];
                // Spaces, dots and hyphens are skipped, so "P.O. Box" collects as "POBox" and
                // "PO-BOX" collects as "POBOX".
                if (!char.IsWhiteSpace(ch) && ch != '.' && ch != '-')
                {
                    if (!char.IsLetter(ch))
                    {
                        // End of the letters.
                        skipped = false;
                        break;
                    }
                    // This remembers the position just before the last 'B' so the caller can retry
                    // from there. That lets "BOX" inside a longer run of letters be tested as its
                    // own word.
                    if (char.ToUpper(ch) == 'B')
                    {
                        typeing = index - 1;
                    }
                    word.Append(ch);
                }
                ++index;
            }

            if (skipped)
            {
                // Reached the end of the line without a non-letter, so there's no match.
                return false;
            }

            // Determine quickly if the characters assembled is a post-office box.
            var result = word.ToString();
            // The entire collected run must equal one phrase, ignoring case. A run like "Boxwood"
            // does not match "box".
            for (int i = 0; i < _postOfficeBox.Length; ++i)
            {
                if (string.Compare(result, _postOfficeBox[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }

            // On a miss, scanning resumes before the last 'B' only if that position lies after the
            // start of the run. Otherwise index stays where collection stopped.
            if (typeing > start)
            {
                index = typeing;
            }
            return false;
        }

        /// <summary>
        /// Represents the phrases used in the street to indicate that it is a
        /// post-office box address.
        /// </summary>
        private static readonly string[] _postOfficeBox = { "pobox", "box", "pob", "pmb", "postbox", "postoffice", "postofficebox" };
    }
}
