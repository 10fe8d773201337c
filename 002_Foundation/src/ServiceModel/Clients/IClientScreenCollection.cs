using System.Collections.Generic;

namespace Foundation.ServiceModel.Clients
{
    /// <summary>
    /// Collection of IClientScreen items, implemented by ClientScreenCollection.
    /// </summary>
    public interface IClientScreenCollection : IList<IClientScreen>
    {
    }
}
