/*
 * Callback that fills an existing item from the current reader row.
 */
namespace Foundation.Data
{
    using System.Data;

    public delegate void PopulateDataItem<T>(T item, IDataReader detail);
}
