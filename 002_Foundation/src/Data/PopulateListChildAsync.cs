/*
 * Async callback that adds to a list from the current reader row.
 */
namespace Foundation.Data
{
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task PopulateListChildAsync<T>(IList<T> items, IDataReader detail);
}
