using Enterprise.Serialization;

namespace Foundation.Anomalies {
    /// <summary>
    /// Serialized under "acknowledgement". The anomaly details are reachable only through the
    /// private field and GetAnomalyDetails.
    /// </summary>
    [DataRoot("acknowledgement")]
    public class Acknowledgement : IAnomalyContainer {
        #region Fields

        [DataProperty("anomalies")]
        private IAnomalyDetailCollection _anomalies = null;

        #endregion Fields

        #region Methods

        /// <summary>Gets the anomalies provided for the acknowledgement</summary>
        /// <param name="initialize">When true a new collection will be created if one does not already exist on the instance.</param>
        /// <returns>The collection of anomaly details</returns>
        public virtual IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false) {
            // The collection is created only when asked for. A plain read returns null and leaves
            // nothing extra to serialize.
            if (initialize && _anomalies == null) {
                _anomalies = new AnomalyDetailCollection();
            }
            return _anomalies;
        }

        #endregion Methods
    }
}
