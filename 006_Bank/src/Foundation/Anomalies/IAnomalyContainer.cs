/*
 * A holder of anomaly details; GetAnomalyDetails takes an initialize flag that defaults to false.
 */
namespace Foundation.Anomalies
{
    using Enterprise.Serialization;

    [DataRoot("anomaly", DefaultType = typeof(Anomaly))]
    public interface IAnomalyContainer
    {
        #region Implementation: IAnomalyContainer
        IAnomalyDetailCollection GetAnomalyDetails(bool initialize = false);
        #endregion
    }
}
