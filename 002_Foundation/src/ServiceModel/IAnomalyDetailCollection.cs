/*
 * Mutable list of anomaly details. It can be asked whether it is informational or repairable, or
 * whether it holds a code, optionally including inner anomalies, and it can be copied.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    [DataObject("anomalies", DefaultType = typeof(AnomalyDetailCollection))]
    public interface IAnomalyDetailCollection : IList<IAnomalyDetail>
    {
        Boolean IsInformational(Boolean includeInner = false);
        Boolean IsRepairable(Boolean includeInner = false);

        Boolean ContainsCode(String code, Boolean includeInner = false);
        IAnomalyDetailCollection Copy();
        void CopyTo(ICollection<IAnomalyDetail> destination);
    }
}
