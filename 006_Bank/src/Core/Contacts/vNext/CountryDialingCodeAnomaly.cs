/*
 * Stands in for an ICountryDialingCode when an anomaly results. It derives from Anomaly, uses the
 * root name "anomaly", and implements each interface property explicitly, so reading any of them
 * throws the exception Responses.BuildException builds from this instance.
 */
using Enterprise.Serialization;
using Foundation.Anomalies;

namespace Core.Contacts.vNext
{
    [DataRoot("anomaly")]
    public class CountryDialingCodeAnomaly : Anomaly, ICountryDialingCode
    {
        /// <summary>
        /// Digits, Code and Name come from ICountryDialingCode and throw like the rest.
        /// </summary>
        string ICountryDialingCode.Digits
        {
            get { throw Responses.BuildException(this); }
        }

        string ICountryDialingCode.Code
        {
            get { throw Responses.BuildException(this); }
        }

        string ICountryDialingCode.Name
        {
            get { throw Responses.BuildException(this); }
        }

        string ICountryDialingCode.Display_Format
        {
            get { throw Responses.BuildException(this); }
        }

        int? ICountryDialingCode.Max_Digits
        {
            get { throw Responses.BuildException(this); }
        }

        int? ICountryDialingCode.Min_Digits
        {
            get { throw Responses.BuildException(this); }
        }
    }
}
