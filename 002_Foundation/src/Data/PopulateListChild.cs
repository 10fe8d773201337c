/*
 * Callback signature taking a typed item list and an IDataReader.
 */
using System.Collections.Generic;
using System.Data;

namespace Foundation.Data {
    public delegate void PopulateListChild<T>(IList<T> items, IDataReader detail);
}
