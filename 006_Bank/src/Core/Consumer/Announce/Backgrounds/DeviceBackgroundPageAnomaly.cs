using Enterprise.Serialization;
using Foundation.Anomalies;

namespace Core.Consumer.Announce.Backgrounds {
    /// <summary>
    /// Represents an anomaly to enriching an IDeviceBackgroundPage directly worked within the domain stack
    /// </summary>
    [DataRoot]
    public class DeviceBackgroundPageAnomaly : Anomaly, IDeviceBackgroundPage {
        #region Properties

        /// <summary>
        /// Always throws a .NET exception from the Anomaly.
        /// </summary>
        bool? IDeviceBackgroundPage.End { get { throw Responses.BuildException(this); } }

        /// <summary>
        /// Always throws a .NET exception from the Anomaly.
        /// </summary>
        IDeviceBackgroundCollection IDeviceBackgroundPage.Backgrounds { get { throw Responses.BuildException(this); } }

        #endregion Properties
    }
}
