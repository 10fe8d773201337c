/*
 * Async callback that reads one key-value pair from the current reader row.
 */
namespace Foundation.Data
{
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task<KeyValuePair<TKey, TValue>> PopulateDictionaryAsync<TKey, TValue>(IDataReader detail);
}
