/*
 * Async factory that builds an item from the current reader row.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task<T> CreateDataItemAsync<T>(IDataReader detail);
}
