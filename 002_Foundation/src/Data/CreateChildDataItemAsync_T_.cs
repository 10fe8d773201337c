/*
 * Async callback that adds data from a reader row to a parent.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task CreateChildDataItemAsync<T>(T parent, IDataReader detail);
}
