/*
 * One anomaly: nullable informational and repairable flags, actor, code, description, category,
 * path and nested inner anomalies. Copy duplicates it into a new detail, and CopyTo writes it into
 * an existing one.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    [DataObject("anomaly_detail", DefaultType = typeof(AnomalyDetail))]
    public interface IAnomalyDetail
    {
        Boolean? IsInformational { get; set; }
        Boolean? IsRepairable { get; set; }

        String Actor { get; set; }
        String Code { get; set; }
        String Description { get; set; }

        String Category { get; set; }
        String Path { get; set; }

        IAnomalyDetailCollection InnerAnomalies { get; set; }
        IAnomalyDetail Copy();
        void CopyTo(IAnomalyDetail destination);
    }
}
