/*
 * A list of replication scopes that can clone itself by calling Copy on every entry.
 */
using System.Collections.Generic;

namespace Foundation.Discovery
{
    public class ReplicationScopeCollection : List<IReplicationScope>
    {
        public ReplicationScopeCollection() { }
        public ReplicationScopeCollection(int capacity) : base(capacity) { }
        public ReplicationScopeCollection(IEnumerable<IReplicationScope> collection) : base(collection) { }

        public ReplicationScopeCollection Copy()
        {
            // The copy is presized to Count; an entry that is null would throw when its Copy is
            // called.
            var copy = new ReplicationScopeCollection(Count);
            foreach (var item in this)
                copy.Add(item.Copy());
            return copy;
        }
    }
}
