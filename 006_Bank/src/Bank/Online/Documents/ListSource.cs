/*
 * An object list that acts as its own IListSource; ListEntries returns the list itself and Refresh
 * is empty.
 */
using System.Collections;
using System.Collections.Generic;
using Enterprise.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("list_source")]
	public partial class ListSource : List<object>, IListSource
	{

		public IEnumerable ListEntries()
		{
			return this;
		}

		public void Refresh() {}
    }
}
