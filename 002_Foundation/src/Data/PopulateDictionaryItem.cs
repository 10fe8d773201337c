/*
 * Callback that turns the current reader row into a key-value pair.
 */
namespace Foundation.Data
{
    using System.Collections.Generic;
    using System.Data;

    public delegate KeyValuePair<TKey, TValue> PopulateDictionaryItem<TKey, TValue>(IDataReader detail);
}
