/*
 * A mutable anomaly record: actor, code, description, category and path, nullable informational
 * and repairable flags, and InnerAnomalies that form a nested tree. Copy returns a duplicate, and
 * CopyTo fills an existing record.
 */
using System.IO;

namespace Foundation.Anomalies
{
    using Enterprise.Serialization;

    [DataRoot("anomaly_detail", DefaultType = typeof(AnomalyDetail))]
    public interface IAnomalyDetail
    {
        string Actor { get; set; }

        string Code { get; set; }

        string Description { get; set; }

        string Category { get; set; }

        string Path { get; set; }

        IAnomalyDetailCollection InnerAnomalies { get; set; }

        bool? IsInformational { get; set; }
        bool? IsRepairable { get; set; }

	    IAnomalyDetail Copy();
	    void CopyTo(IAnomalyDetail destination);
    }
}
