/*
 * Stands in for IVersionInformation when an anomaly results. Each explicit interface getter throws
 * the exception Responses.BuildException builds from this instance, so Current, Obsolete and
 * UpdateAction cannot be read.
 */
using Enterprise;
using Enterprise.Serialization;
using Foundation.Anomalies;

namespace Core.VersionInfo
{
    [DataRoot("anomaly")]
    public class VersionInformationAnomaly : Anomaly, IVersionInformation
    {
        string IVersionInformation.Current
        {
            get { throw Responses.BuildException(this); }
        } 

        string IVersionInformation.Obsolete
        {
            get { throw Responses.BuildException(this); }
        }

        Enum<ApplicationUpdateAction> IVersionInformation.UpdateAction
        {
            get { throw Responses.BuildException(this); }
        }
    }
}
