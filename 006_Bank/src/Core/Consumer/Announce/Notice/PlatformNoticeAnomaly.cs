/*
 * Stands in for a notice when an anomaly is present instead. It derives from Anomaly and
 * implements IPlatformNotice explicitly, so each member is reachable only through the interface.
 * Reading any of them throws the exception that Responses.BuildException builds from this anomaly.
 */
namespace Core.Consumer.Announce.Notice
{
    using Enterprise.Serialization;

    using Foundation;
    using Foundation.Anomalies;

    [DataRoot]
    public class PlatformNoticeAnomaly : Anomaly, IPlatformNotice
    {
        #region Properties

        string IPlatformNotice.Id
        {
            get { throw Responses.BuildException(this); }
        }

        NoticePlatform IPlatformNotice.Platform
        {
            get { throw Responses.BuildException(this); }
        }

        Core.Public.Globalization.ICulture IPlatformNotice.Culture
        {
            get { throw Responses.BuildException(this); }
        }

        NoticeSeverity IPlatformNotice.Severity
        {
            get { throw Responses.BuildException(this); }
        }

        string IPlatformNotice.Description
        {
            get { throw Responses.BuildException(this); }
        }
        #endregion
    }
}
