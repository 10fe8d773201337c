using System.Collections.Generic;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// Collection of IApiPath items, implemented by ApiPathCollection.
    /// </summary>
    public interface IApiPathCollection : IList<IApiPath>
    {
    }
}
