namespace Core.Contacts.vNext
{
    using System.Xml.Serialization;

    using Bank.Online.Geography;

    using Enterprise;
    using Enterprise.Serialization;

    using Foundation.Anomalies;


    /// <summary>
    /// Details about an error that occured through the <see cref="EmailAddress"/> class.
    /// </summary>
    [DataRoot("anomaly")]
    public class EmailAddressAnomaly : ContactInformationAnomaly, IEmailAddress
    {
        #region Properties

        /// <summary>
        /// Gets nothing.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        string IEmailAddress.Address
        {
            // Reading the address of an error result throws the anomaly's exception instead of
            // returning null. A failed lookup therefore cannot pass as an email with no address.
            get { throw Responses.BuildException(this); }
        }

        #endregion Properties
    }
}
