/*
 * Collection form of the dialing-code anomaly: it derives from AnomalyCollection, and both Get and
 * Update of ICountryDialingCodeCollection throw the exception Responses.BuildException builds from
 * this instance.
 */
using Enterprise.Serialization;
using Foundation.Anomalies;

namespace Core.Contacts.vNext
{
    [DataRoot("anomaly", IgnoreEnumerator = true)]
    public class CountryDialingCodeCollectionAnomaly : AnomalyCollection<ICountryDialingCode>, ICountryDialingCodeCollection
    {
        ICountryDialingCode ICountryDialingCodeCollection.Get(string code)
        {
            throw Responses.BuildException(this);
        }

        /// <summary>
        /// Throws before using its argument, so nothing is stored.
        /// </summary>
        void ICountryDialingCodeCollection.Update(ICountryDialingCode code)
        {
            throw Responses.BuildException(this);
        }
    }
}
