using System;

namespace Foundation.Anomalies {
    /// <summary>
    /// Exception form of a set of anomaly details, for paths that must throw rather than return an
    /// Anomaly.
    /// </summary>
    public class AnomalyException : Exception, IAnomalyContainer {
        #region Constructors

        /// <summary>
        /// Constructs an instance
        /// </summary>
        public AnomalyException() : base() { }

        /// <summary>
        /// Constructs an instance
        /// </summary>
        public AnomalyException(string message) : base(message) { }

        /// <summary>
        /// Constructs an instance
        /// </summary>
        public AnomalyException(string message, Exception innerException) : base(message, innerException) { }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The anomaly details carried by the exception
        /// </summary>
        public IAnomalyDetailCollection Anomalies { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The initialize flag has no effect here; Anomalies is returned as it stands, possibly
        /// null.
        /// </summary>
        public IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false) {
            return this.Anomalies;
        }

        /// <summary>
        /// Creates an exception carrying the anomaly details of the container, using the description
        /// of the first detail as the message when one is provided
        /// </summary>
        /// <param name="container">The container of the anomaly details</param>
        public static AnomalyException Create(IAnomalyContainer container) {
            // The details are shared with the container, not copied. Only the first description is
            // tried; if it is blank, the default Exception message is used and later entries are
            // not searched, unlike Anomaly's own message. A null container gives an exception with
            // null Anomalies.
            var details = container?.GetAnomalyDetails(false);

            string message = null;
            if (details != null && details.Count > 0) {
                message = details[0].Description;
            }
            if (!string.IsNullOrWhiteSpace(message)) {
                return new AnomalyException(message) { Anomalies = details };
            }
            return new AnomalyException() { Anomalies = details };
        }
        #endregion Methods
    }
}
