/*
 * Factory that builds an item of type T from a reader row.
 */
namespace Foundation.Data
{
    using System.Data;

    public delegate T CreateDataItem<T>(IDataReader detail);
}
