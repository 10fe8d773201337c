using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Foundation.Anomalies {
    /// <summary>
    /// Status code, message and request errors are exposed through IAck so the anomaly can travel
    /// as a fault. Message and errors are derived from Anomalies rather than stored.
    /// </summary>
    [DataRoot("anomaly")]
    public class Anomaly : IAnomalyContainer, IFault {
        #region Fields

        private RequestErrorCollection _requestErrors = null;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Explicitly reserved status code for translation
        /// </summary>
        decimal IAck.StatusCode { get; set; }

        /// <summary>
        /// Prepared message that is used when translating the anomaly for REST calls
        /// </summary>
        string IAck.Message {
            get {
                return this.ToRequestMessage();
            }
            // Writes are ignored, so the message always reflects Anomalies.
            set {
                // Not set directly, anomalies collection controls this
            }
        }

        /// <summary>
        /// Prepared set of request errors used when translating anomaly for REST calls
        /// </summary>
        RequestErrorCollection IAck.Exceptions {
            get {
                return this.ToRequestErrors();
            }
            set {
                // Not set directly, anomalies collection controls this
            }
        }

        /// <summary>
        /// The collection of anomalies that represent the details of the anomaly happening
        /// </summary>
        [DataProperty("anomalies")]
        public virtual IAnomalyDetailCollection Anomalies { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>Gets the anomalies provided for the acknowledgement</summary>
        /// <param name="initialize">When true a new collection will be created if one does not already exist on the instance.</param>
        /// <returns>The collection of anomaly details</returns>
        public virtual IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false) {
            if (initialize && this.Anomalies == null) {
                this.Anomalies = new AnomalyDetailCollection();
            }
            return this.Anomalies;
        }

        /// <summary>
        /// Translates the anomaly details to a request message value, which may be null if
        /// there are no anomaly details provided
        /// </summary>
        private string ToRequestMessage() {
            if (this.Anomalies == null || this.Anomalies.Count == 0) {
                return null;
            }
            // Null entries and blank descriptions are skipped, and the first real description
            // wins. For example, ["", "Bad id", "Other"] gives "Bad id".
            foreach (var entry in this.Anomalies) {
                if (!string.IsNullOrWhiteSpace(entry?.Description)) {
                    return entry.Description;
                }
            }
            return null;
        }

        /// <summary>
        /// Translates the anomaly details to a request error collection value, or
        /// an empty collection if there are no anomaly details provided
        /// </summary>
        private RequestErrorCollection ToRequestErrors() {
            // The translated errors are cached after the first call. Details added to Anomalies
            // afterwards never appear in the result.
            if (_requestErrors != null) {
                return _requestErrors;
            }
            // A null detail collection yields an empty error list, never null.
            if (this.Anomalies == null) {
                _requestErrors = new RequestErrorCollection(0);
                return _requestErrors;
            }
            // Capacity equals the detail count. Null entries produce no error, so the result can
            // be shorter than Anomalies.
            var errors = new RequestErrorCollection(this.Anomalies.Count);
            foreach (var entry in this.Anomalies) {
                var error = this.ToRequestError(entry);
                if (error != null) {
                    errors.Add(error);
                }
            }
            _requestErrors = errors;
            return errors;
        }

        /// <summary>
        /// Translates a specified anomaly detail to a request error
        /// </summary>
        private RequestError ToRequestError(IAnomalyDetail entry) {
            if (entry == null) {
                return null;
            }
            var error = new RequestError {
                Code = entry.Code,
                Field = entry.Path,
                Message = entry.Description,
                Resource = entry.Actor,
            };
            // Informational takes precedence over repairable, and null counts as false. For
            // example, informational=null with repairable=true gives Warning, and both null
            // gives Error.
            if (entry.IsInformational.GetValueOrDefault()) {
                error.Severity = RequestErrorSeverity.Informational;
            } else if (entry.IsRepairable.GetValueOrDefault()) {
                error.Severity = RequestErrorSeverity.Warning;
            } else {
                error.Severity = RequestErrorSeverity.Error;
            }
            return error;
        }

        #endregion Methods
    }
}
