using System.Collections.Generic;

namespace Foundation.Serialization
{
    /// <summary>
    /// Collection of IDependencyMap items, implemented by DependencyMapCollection.
    /// </summary>
    public interface IDependencyMapCollection : IList<IDependencyMap>
    {
    }
}
