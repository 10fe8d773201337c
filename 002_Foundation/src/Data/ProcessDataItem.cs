/*
 * Callback signature that receives one IDataReader and returns nothing.
 */
using System.Data;

namespace Foundation.Data {
    public delegate void ProcessDataItem(IDataReader detail);
}
