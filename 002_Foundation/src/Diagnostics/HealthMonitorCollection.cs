/*
 * A plain List of HealthMonitor instances whose three constructors pass straight to the matching
 * List constructors, adding no behaviour of their own.
 */
using System.Collections.Generic;

namespace Foundation.Diagnostics
{
    public class HealthMonitorCollection : List<HealthMonitor>
    {
        public HealthMonitorCollection()
        {
        }

        public HealthMonitorCollection(int capacity) : base(capacity)
        {
        }

        public HealthMonitorCollection(IEnumerable<HealthMonitor> collection) : base(collection)
        {
        }
    }
}
