namespace Core.Contacts.vNext
{
    using System.Xml.Serialization;

    using Bank.Online.Geography;

    using Enterprise.Serialization;

    using Foundation.Anomalies;


    /// <summary>
    /// Details about an error that occured through the <see cref="PhoneNumberCollection"/> class.
    /// </summary>
    [DataRoot("anomaly", IgnoreEnumerator = true)]
    public class PhoneNumberCollectionAnomaly : AnomalyCollection<IPhoneNumber>, IPhoneNumberCollection
    {
        #region Methods

        /// <summary>
        /// Does not return a value; invokes the error handler with details about the error, ignoring the specified identifier.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        /// <param name="id">The identifier to select an item by.</param>
        IPhoneNumber IPhoneNumberCollection.Get(string id)
        {
            // Lookup on a failed collection throws for every id rather than returning null.
            throw Responses.BuildException(this);
        }


        /// <summary>
        /// Does not return a value; invokes the error handler with details about the error.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        /// <param name="phone">The updated phone number information.</param>
        void IPhoneNumberCollection.Update(IPhoneNumber phone)
        {
            // An update on a failed collection always throws, and nothing is stored.
            throw Responses.BuildException(this);
        }

        #endregion Methods
    }
}
