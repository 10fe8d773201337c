namespace Core.Contacts.vNext
{
    using System.Xml.Serialization;

    using Bank.Online.Contacts;

    using Enterprise.Serialization;

    using Foundation.Anomalies;


    /// <summary>
    /// Details about an error that occured through the <see cref="PhoneNumber"/> class.
    /// </summary>
    [DataRoot("anomaly")]
    public class PhoneNumberAnomaly : ContactInformationAnomaly, IPhoneNumber
    {
        #region Properties

        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        string IPhoneNumber.Number
        {
            // Every member of an error result throws when read, so partial data is never exposed.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public bool? IsSMSEligible
        {
            // The nullable result is never returned as null here; reading it always throws.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public Bank.Online.Geography.CountryCallingCode Country
        {
            // Reading this throws instead of yielding a null country, which would otherwise make
            // formatting fall back to the bare number.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public Enterprise.Enum<PhoneLineType> LineType
        {
            // Reading the line type of an error result always throws.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public Enterprise.Enum<ContactUsageType> UsageType
        {
            // Reading the usage type of an error result always throws.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public string Digits
        {
            // This throws directly rather than returning the null that an unparsable number gives.
            get { throw Responses.BuildException(this); }
        }


        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        public string FormattedNumber
        {
            // Reading the formatted number of an error result always throws.
            get { throw Responses.BuildException(this); }
        }

        #endregion Properties
    }
}
