/*
 * Implements IRecipientPage for an anomaly response. Both End and Recipients are explicit getters
 * that throw the exception Responses.BuildException builds from this instance.
 */
namespace Core.Consumer.P2P.Recipients
{
    using Enterprise;
    using Enterprise.Serialization;

    using Foundation.Anomalies;

    [DataRoot("anomaly")]
    public class RecipientPageAnomaly : Anomaly, IRecipientPage
    {
        #region Properties

        bool? IRecipientPage.End
        {
            get { throw Responses.BuildException(this); }
        }

        IRecipientCollection IRecipientPage.Recipients
        {
            get { throw Responses.BuildException(this); }
        }
        #endregion
    }
}
