using System;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents an anomaly that has been raised within the service stack.
    /// </summary>
    [DataObject("anomaly_detail")]
    public class AnomalyDetail : IAnomalyDetail
    {
        #region Properties
        /// <summary>
        /// Determines if the anomaly is informational.  If an anomaly is marked as
        /// informational, no further actions are expected from the client.
        /// </summary>
        [DataProperty("informational")]
        public bool? IsInformational { get; set; }
        /// <summary>
        /// Determines if the anomaly is repairable.  If an anomaly is marked as
        /// repairable, client actions like updating request parameters are expected.
        /// </summary>
        [DataProperty("repairable")]
        public bool? IsRepairable { get; set; }
        /// <summary>
        /// Represents the actor identifier responsible for raising the anomaly
        /// </summary>
        [DataProperty("actor")]
        public string Actor { get; set; }
        /// <summary>
        /// Represents the anomaly code that was raised by a process
        /// </summary>
        [DataProperty("code")]
        public string Code { get; set; }
        /// <summary>
        /// Represents the description of the anomaly
        /// </summary>
        [DataProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// Represents the category of the anomaly
        /// </summary>
        [DataProperty("category")]
        public string Category { get; set; }
        /// <summary>
        /// Represents the path that applies to the anomaly
        /// </summary>
        [DataProperty("path")]
        public string Path { get; set; }
        /// <summary>
        /// Any inner anomalies that were captured for the current anomaly
        /// </summary>
        [DataProperty("inner_anomalies")]
        public IAnomalyDetailCollection InnerAnomalies { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Creates a copy of the anomaly
        /// </summary>
        public virtual IAnomalyDetail Copy()
        {
            // A concrete AnomalyDetail is always produced, so subclass-specific data is lost
            // unless a subclass overrides Copy.
            AnomalyDetail result = new AnomalyDetail();
            // All value fields are shared by reference or value. Only InnerAnomalies is copied
            // deeply.
            CopyTo(result);
            return result;
        }
        /// <summary>
        /// Copies all anomaly details (including inner anomalies) onto another 
        /// anomaly received.
        /// </summary>
        /// <param name="destination">Instance to copy information to</param>
        public virtual void CopyTo(IAnomalyDetail destination)
        {
            // Throws ArgumentNullException for a null destination before any field is written.
            if (destination == null) throw new ArgumentNullException("Instance to copy to cannot be null");

            // Nullable flags are copied as they are, so an unset flag stays null on the copy
            // rather than becoming false.
            destination.IsInformational = this.IsInformational;
            destination.IsRepairable = this.IsRepairable;
            destination.Code = this.Code;
            destination.Actor = this.Actor;
            destination.Description = this.Description;
            destination.Category = this.Category;
            destination.Path = this.Path;
            // The inner collection is copied recursively through Copy, so changes to the copy's
            // inner anomalies do not reach the source. A null inner collection stays null.
            destination.InnerAnomalies = this.InnerAnomalies?.Copy();
        }

        #endregion
    }
}
