/*
 * A list of views under the data name "views", with List's three constructors and an append
 * operator that tolerates nulls.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Documents.Views
{
	[DataRoot("views")]
	public class ViewCollection : List<ViewBase>
	{
		public ViewCollection() { }
		public ViewCollection(int capacity) : base(capacity) { }
		public ViewCollection(IEnumerable<ViewBase> collection) : base(collection) { }

		/// <summary>
		/// Appends in place and returns that same list, so a + v also changes a. A null view
		/// returns left untouched, even when left is null; null + v builds a new list holding only
		/// v.
		/// </summary>
		public static ViewCollection operator +(ViewCollection left, ViewBase right)
		{
			if (right == null)
			{
				return (left);
			}

			if (left == null)
			{
				left = new ViewCollection();
			}

			left.Add(right);

			return (left);
		}
	}
}
