/*
 * Contract for named connection providers, enumerable as name-provider pairs. Lookups may return
 * null, and Set accepts null.
 */
namespace Foundation.Data
{
    using System.Collections.Generic;

    public interface IConnectionManager : IEnumerable<KeyValuePair<string, IConnectionProvider>>
    {
        IConnectionProvider? this[string name]
        {
            get;
        }

        IConnectionProvider? Get(string name);

        void Set(string name, IConnectionProvider? provider);

        bool Remove(string name);

        void Clear();
    }
}
