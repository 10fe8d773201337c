using System.Collections.Generic;

namespace Enterprise.ServiceModel
{
    /// <summary>
    /// A list of anomaly details, such as the sub-anomalies of one anomaly.
    /// </summary>
    public interface IAnomalyDetailCollection : IList<IAnomalyDetail>
    {
    }
}
