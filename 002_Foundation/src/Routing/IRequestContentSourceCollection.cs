using System.Collections.Generic;

namespace Foundation.Routing
{
    /// <summary>
    /// Collection of IRequestContentSource items.
    /// </summary>
    public interface IRequestContentSourceCollection : IReadOnlyList<IRequestContentSource>
    {
    }
}
