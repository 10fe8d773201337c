/*
 * A list of anomaly details with informational, repairable and code checks, each taking an
 * includeInner switch that defaults to false. Copy and CopyTo duplicate the list.
 */
using System.Collections.Generic;

namespace Foundation.Anomalies
{
    using Enterprise.Serialization;

    [DataRoot("anomalies", DefaultType = typeof(AnomalyDetailCollection))]
    public interface IAnomalyDetailCollection : IList<IAnomalyDetail>
    {
        bool IsInformational(bool includeInner = false);
        bool IsRepairable(bool includeInner = false);

        bool ContainsCode(string code, bool includeInner = false);

        IAnomalyDetailCollection Copy();
        void CopyTo(ICollection<IAnomalyDetail> destination);
    }
}
