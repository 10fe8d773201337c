/*
 * A list of grid entries under the data name "grid_entries", with List's three constructors and an
 * append operator that tolerates nulls.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Layouts
{
	[DataRoot("grid_entries")]
	public class GridEntryCollection : List<GridEntry>
	{
		public GridEntryCollection() { }
		public GridEntryCollection(int capacity) : base(capacity) { }
		public GridEntryCollection(IEnumerable<GridEntry> collection) : base(collection) { }

		/// <summary>
		/// Appends in place and returns that same list, so a + e also changes a. A null entry
		/// returns left untouched, even when left is null. A null left with a real entry starts a
		/// fresh list, so null + e gives a new list holding only e.
		/// </summary>
		public static GridEntryCollection operator +(GridEntryCollection left, GridEntry right)
		{
			if (right == null)
			{
				return (left);
			}

			if (left == null)
			{
				left = new GridEntryCollection();
			}

			left.Add(right);

			return (left);
		}
	}
}
