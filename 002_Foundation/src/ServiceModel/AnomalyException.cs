using System;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents an exception that encapsulates anomalies that were encountered as
    /// part of the exception.
    /// </summary>
    public class AnomalyException : Exception, IAnomalyContainer, IServiceClientException
    {
        #region Constructors

        /// <summary>
        /// Creates a new anomaly exception instance
        /// </summary>
        public AnomalyException() : base()
        {
        }
        /// <summary>
        /// Creates a new anomaly exception with a message description
        /// </summary>
        public AnomalyException(String message) : base(message)
        {
        }
        /// <summary>
        /// Creates a new anomaly exception with an inner exception
        /// </summary>
        public AnomalyException(String message, Exception innerException) : base(message,
            innerException)
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets and sets the anomalies raised on exception.
        /// </summary>
        public IAnomalyDetailCollection Anomalies { get; set; }
        #endregion

        #region Methods

        /// <inheritdoc />
        public IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false)
        {
            // Returns the property as it is. The initialize flag is ignored, so the result may be
            // null.
            return Anomalies;
        }

        /// <summary>
        /// Creates a new AnomalyException based on the collection of anomalies raised
        /// </summary>
        /// <param name="container">
        /// Anomaly container to evaluate for raised anomalies that are to be used for
        /// exception generation
        /// </param>
        /// <returns>New instance of an anomaly exception with all raised anomalies</returns>
        public static AnomalyException Create(IAnomalyContainer container)
        {
            // A null container or a container with no collection gives an exception whose
            // Anomalies is null.
            IAnomalyDetailCollection anomalies = container?.GetAnomalyDetails();

            String firstDescription = null;

            if (anomalies != null && anomalies.Count > 0)
            {
                // Only the first entry supplies the message. An empty collection leaves it null. A
                // null first entry throws NullReferenceException here.
                firstDescription = anomalies[0].Description;
            }

            // A blank or whitespace description falls back to the parameterless constructor, so
            // Message uses the default exception text instead of being empty.
            if (!string.IsNullOrWhiteSpace(firstDescription))
            {
                // The container's collection instance is attached as is, without copying, so later
                // changes to it show on the exception.
                return new AnomalyException(firstDescription)
                {
                    Anomalies = anomalies
                };
            }
            else
            {
                return new AnomalyException()
                {
                    Anomalies = anomalies
                };
            }
        }

        #endregion
    }
}
