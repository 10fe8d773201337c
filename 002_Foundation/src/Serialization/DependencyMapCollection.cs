using System.Collections.Generic;

namespace Foundation.Serialization
{
    /// <summary>Contains a list of members to be treated as dependency sources </summary>
    public class DependencyMapCollection : List<IDependencyMap>, IDependencyMapCollection
    {
        /// <summary>
        /// These constructors only forward to List, so capacity and seeding behave as List does.
        /// </summary>
        public DependencyMapCollection() : base() { }
        public DependencyMapCollection(int capacity) : base(capacity) { }
        public DependencyMapCollection(IEnumerable<IDependencyMap> collection) : base(collection) { }
    }
}
