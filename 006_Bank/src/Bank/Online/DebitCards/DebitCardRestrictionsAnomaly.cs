namespace Bank.Online.DebitCards
{
    using Enterprise.Serialization;
    using Enterprise.ServiceModel;

    /// <summary>
    /// Represents a container for anomalies from the restriction of a debit card.
    /// </summary>
    [DataRoot("anomaly")]
    public class DebitCardRestrictionsAnomaly : AnomalyDictionary, IDebitCardRestrictions
    {
        /// <summary>
        /// Gets an indication of whether all restrictions should be enabled.
        /// </summary>
        public bool? All
        {
            // Every member throws an exception built from this anomaly dictionary. Code that reads
            // restrictions through the interface therefore has the anomaly raised instead of
            // getting values back.
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Gets an indication of whether ATM access is to be allowed.
        /// </summary>
        public bool? ATM
        {
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Gets an indication of whether international access is to be allowed.
        /// </summary>
        public bool? International
        {
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Gets an indication of whether in-store/point-of-sale purchases are to be allowed.
        /// </summary>
        public bool? InStore
        {
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Gets an indication of whether online/internet access is to be allowed.
        /// </summary>
        public bool? Online
        {
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Gets the limit of a transaction in currency.
        /// </summary>
        public decimal? Limit
        {
            get { throw Responses.BuildException(this); }
        }

        /// <summary>
        /// Determines whether all restriction fields have been set.
        /// </summary>
        /// <returns>
        /// A <see cref="bool" /> value that indicates all restriction fields set; otherwise, <b>false</b>.
        /// </returns>
        public bool AllRestrictionsSet()
        {
            // This throws as well, so it never answers true or false for an anomaly.
            throw Responses.BuildException(this);
        }
    }
}
