/*
 * Async form of BreakableProcessDataItem, returning a DataIterationStatement for each row.
 */
namespace Foundation.Data
{
    using System.Data;
    using System.Threading.Tasks;

    public delegate Task<DataIterationStatement> BreakableProcessDataItemAsync(IDataReader detail);
}
