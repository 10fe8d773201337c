using Enterprise.Serialization;
using System;

namespace Foundation.Anomalies {
    /// <summary>
    /// Flags are nullable, and the request error translation treats null as false when choosing
    /// severity.
    /// </summary>
    [DataRoot("anomaly_detail")]
    public class AnomalyDetail : IAnomalyDetail {
        #region Properties

        /// <summary>
        /// True when the anomaly is considered informational
        /// </summary>
        [DataProperty("informational")]
        public bool? IsInformational { get; set; }

        /// <summary>
        /// True when the anomaly represents something repairable
        /// </summary>
        [DataProperty("repairable")]
        public bool? IsRepairable { get; set; }

        /// <summary>
        /// The actor associated to the anomaly (client or service, standard values)
        /// </summary>
        [DataProperty("actor")]
        public string Actor { get; set; }

        /// <summary>
        /// The code associated to the anomaly (various standard values)
        /// </summary>
        [DataProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// Provides context to the anomaly
        /// </summary>
        [DataProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Provated information about the anomaly which groups issues together that would otherwise be uncategorized
        /// </summary>
        [DataProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// The path of a property on a request model that caused the anomaly to be raised
        /// </summary>
        [DataProperty("path")]
        public string Path { get; set; }

        /// <summary>
        /// An inner anomalies that were raised
        /// </summary>
        [DataProperty("inner_anomalies")]
        public IAnomalyDetailCollection InnerAnomalies { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copies the anomaly and returns the result
        /// </summary>
        public virtual IAnomalyDetail Copy() {
            // Always produces a plain AnomalyDetail, even from a subclass. Subclass fields carry
            // over only if CopyTo is overridden to write them.
            var copy = new AnomalyDetail();
            this.CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Copies this instance to another instance
        /// </summary>
        /// <param name="destination">The instance to copy to.</param>
        public virtual void CopyTo(IAnomalyDetail destination) {
            // A null destination is rejected before any field is written, so no partial copy is
            // left behind.
            if (destination == null) {
                throw new ArgumentNullException("Instance to copy to cannot be null");
            }
            destination.IsInformational = this.IsInformational;
            destination.IsRepairable = this.IsRepairable;
            destination.Code = this.Code;
            destination.Actor = this.Actor;
            destination.Description = this.Description;
            destination.Category = this.Category;
            destination.Path = this.Path;
            // Inner anomalies are deep-copied, so changing the copy's inner list leaves the source
            // untouched. A null inner list stays null.
            destination.InnerAnomalies = this.InnerAnomalies?.Copy();
        }

        #endregion Methods
    }
}
