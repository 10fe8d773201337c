/*
 * An Anomaly usable where an IShardReservation is expected; reading Id or Uri through the
 * interface throws the exception Responses.BuildException builds.
 */
using Foundation.ServiceModel;
using Foundation.Serialization;
using System;

namespace Foundation.Discovery.Clustering
{
    [DataObject]
    public class ShardReservationAnomaly : Anomaly, IShardReservation
    {
        uint IShardReservation.Id => throw Responses.BuildException(this);

        string IShardReservation.Uri => throw Responses.BuildException(this);
    }
}
