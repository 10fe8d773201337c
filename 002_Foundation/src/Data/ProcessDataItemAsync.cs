/*
 * Asynchronous reader callback that returns a Task for the caller to await.
 */
using System.Data;
using System.Threading.Tasks;

namespace Foundation.Data {
    public delegate Task ProcessDataItemAsync(IDataReader detail);
}
