using Enterprise.Serialization;
using Foundation.Anomalies;
using System.IO;
using System.Threading.Tasks;

namespace Core.Consumer.Announce.Backgrounds {
    /// <summary>
    /// Represents an anomaly to enriching an IDeviceBackgroundView directly worked within the domain stack
    /// </summary>
    [DataRoot]
    public class DeviceBackgroundViewAnomaly : Anomaly, IDeviceBackgroundView {
        #region Methods

        /// <summary>
        /// Always throws a .NET exception from the Anomaly.
        /// </summary>
        Task<Stream> IDeviceBackgroundView.GetContentStream() {
            // Requesting the content surfaces the anomaly as an exception right away, so a caller
            // cannot mistake a failed view for an empty stream.
            throw Responses.BuildException(this);
        }

        #endregion Methods
    }
}
