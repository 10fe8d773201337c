/*
 * Carries anomaly details. GetAnomalyDetails takes an initialize flag that is false by default.
 */
using System;
using System.Collections.Concurrent;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    [DataObject("anomaly", DefaultType = typeof(Anomaly))]
    public interface IAnomalyContainer
    {
        IAnomalyDetailCollection GetAnomalyDetails(Boolean initialize = false);
    }
}
