/*
 * Async callback that fills an existing item from a reader row.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task PopulateDataItemAsync<T>(T item, IDataReader detail);
}
