namespace Core.Contacts.vNext
{
    using Bank.Online.Geography;

    using Enterprise;
    using Enterprise.Serialization;

    using Foundation.Anomalies;


    /// <summary>
    /// Details about an error that occured through the <see cref="EmailAddressCollection"/> class.
    /// </summary>
    [DataRoot("anomaly", IgnoreEnumerator = true)]
    public class EmailAddressCollectionAnomaly : AnomalyCollection<IEmailAddress>, IEmailAddressCollection
    {
        #region Methods

        /// <summary>
        /// Does not return a value; invokes the error handler with details about the error, ignoring the specified identifier.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        /// <param name="id">The identifier to select an item by.</param>
        IEmailAddress IEmailAddressCollection.Get(string id)
        {
            // Any lookup on a failed collection throws, whatever the id, so callers cannot mistake
            // an error for "not found".
            throw Responses.BuildException(this);
        }


        /// <summary>
        /// Does not return a value; invokes the error handler with details about the error.
        /// <exception cref="AnomalyException">Always</exception>
        /// </summary>
        /// <param name="email">The updated email information.</param>
        void IEmailAddressCollection.Update(IEmailAddress email)
        {
            // Updating a failed collection throws rather than silently dropping the entry.
            throw Responses.BuildException(this);
        }

        #endregion Methods
    }
}
