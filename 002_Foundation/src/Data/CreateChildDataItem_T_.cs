/*
 * Callback that adds data from a reader row to a parent item.
 */
namespace Foundation.Data
{
    using System.Data;

    public delegate void CreateChildDataItem<T>(T parent, IDataReader detail);
}
