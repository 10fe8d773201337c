/*
 * A list of text spans under the data name "spans", with List's three constructors and an append
 * operator that tolerates nulls.
 */
using System.Collections.Generic;
using Enterprise.Serialization;

namespace Bank.Online.Documents
{
	[DataRoot("spans")]
	public class TextSpanCollection : List<TextSpan>
	{
		public TextSpanCollection() { }
		public TextSpanCollection(int capacity) : base(capacity) { }
		public TextSpanCollection(IEnumerable<TextSpan> collection) : base(collection) { }

		/// <summary>
		/// Appends in place and returns that same list, so a + s also changes a. A null span
		/// returns left untouched, even when left is null; null + s builds a new list holding only
		/// s.
		/// </summary>
		public static TextSpanCollection operator +(TextSpanCollection left, TextSpan right)
		{
			if (right == null)
			{
				return (left);
			}

			if (left == null)
			{
				left = new TextSpanCollection();
			}

			left.Add(right);

			return (left);
		}
	}
}
