using Enterprise.Serialization;
using Foundation.Anomalies;

namespace Core.Consumer.Announce.Notice {
    /// <summary>
    /// Represents an anomaly to enriching an IPlatformNoticePage directly worked within the domain stack
    /// </summary>
    [DataRoot]
    public class PlatformNoticePageAnomaly : Anomaly, IPlatformNoticePage {
        #region Properties

        /// <summary>
        /// Always throws a .NET exception from the Anomaly.
        /// </summary>
        bool? IPlatformNoticePage.End { get { throw Responses.BuildException(this); } }

        /// <summary>
        /// Always throws a .NET exception from the Anomaly.
        /// </summary>
        IPlatformNoticeCollection IPlatformNoticePage.Notices { get { throw Responses.BuildException(this); } }

        #endregion Properties
    }
}
