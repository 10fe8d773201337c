/*
 * A refreshable source of list entries. ListSource is the default for both the single and the
 * collection form.
 */
using System.Collections.Generic;

using Enterprise.Serialization;

namespace Bank.Online.Documents
{
    [DataRoot("list_source", DefaultType = typeof(ListSource), DefaultCollection = typeof(ListSource))]
    public interface IListSource
    {
        System.Collections.IEnumerable ListEntries();

        void Refresh();
    }
}
