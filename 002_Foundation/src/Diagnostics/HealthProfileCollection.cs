/*
 * Gives IHealthProfileCollection two forms so a result can carry either profiles or an anomaly: a
 * plain list of profiles with the usual List constructors, and an anomaly collection.
 */
namespace Foundation.Diagnostics
{
    using System.Collections.Generic;
    using Foundation.ServiceModel;
    using Foundation.Serialization;

    [DataObject]
    public class HealthProfileCollection : List<IHealthProfile>, IHealthProfileCollection
    {
        public HealthProfileCollection() { }

        public HealthProfileCollection(int capacity) : base(capacity) { }

        public HealthProfileCollection(IEnumerable<IHealthProfile> collection) : base(collection) { }
    }

    [DataObject]
    public class HealthProfileCollectionAnomaly : AnomalyCollection<IHealthProfile>, IHealthProfileCollection
    {        
    }
}
