using System.Collections.Generic;

namespace Foundation.Serialization
{
    /// <summary>
    /// Collection of ITypeMap items, implemented by TypeMapCollection.
    /// </summary>
    public interface ITypeMapCollection : IList<ITypeMap>
    {
    }
}
