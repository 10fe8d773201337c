using System.Collections.Generic;

namespace Foundation.ServiceModel.Clients
{
    /// <summary>
    /// Collection of string items, implemented by ClientCultureCollection.
    /// </summary>
    public interface IClientCultureCollection : IList<string>
    {
    }
}
