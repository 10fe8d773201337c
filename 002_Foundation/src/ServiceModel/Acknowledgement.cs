using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents the contents of a data object that can be used to contain only some
    /// validation related information. This data object is typically returned from an
    /// operation that returns an empty payload when a successful operation is done. In
    /// certain circumstances, an operation may succeed, but not 100% as expected/specified.
    /// Using an acknowledgement, the service is able to provide feedback on certain issues
    /// that need to be reported, but may not necessarily be treated as an exception.
    /// </summary>
    [DataObject("acknowledgement")]
    public class Acknowledgement : IAnomalyContainer
    {
        #region Alerts

        /// <summary>
        /// Raw details about the anomalies encountered during processing
        /// </summary>
        [DataProperty("anomalies")]
        private IAnomalyDetailCollection _anomalies;

        /// <summary>
        /// Gets a collection of all raised anomalies on the response
        /// </summary>
        /// <param name="initialize">
        /// True to initialize the anomalies collection if it is null.
        /// </param>
        /// <returns>
        /// Ensures an anomalies collection is initialized on the first call.  
        /// Subsequent calls will simply return the initialized anomalies collection.
        /// </returns>
        public virtual IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false)
        {
            // The collection is created lazily so that an acknowledgement with nothing to report
            // keeps a null field. Callers that only read should pass false and be ready for null.
            if (initialize && _anomalies == null)
            {
                // Only this call creates the collection. Every later call returns the same
                // instance, so additions through it land on this acknowledgement.
                _anomalies = new AnomalyDetailCollection();
            }

            // This is null when nothing was appended and initialize was false.
            return _anomalies;
        }

        #endregion
    }
}
