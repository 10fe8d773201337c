/*
 * Callback for each reader row whose result says whether reading continues.
 */
namespace Foundation.Data
{
    using System.Data;

    public delegate DataIterationStatement BreakableProcessDataItem(IDataReader detail);
}
