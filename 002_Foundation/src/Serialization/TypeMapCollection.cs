/*
 * Stores a list of type maps with a + operator that appends a map, creates the list when the left
 * side is null, and ignores a null map.
 */
using System.Collections.Generic;

namespace Foundation.Serialization
{
	public class TypeMapCollection : List<ITypeMap>, ITypeMapCollection
	{
		public TypeMapCollection()
		{}

		public TypeMapCollection(int capacity) : base(capacity)
		{}

		public TypeMapCollection(IEnumerable<ITypeMap> collection) : base(collection)
		{
		}

		/// <summary>
		/// Changes and returns the left list itself rather than a copy.
		/// </summary>
		public static TypeMapCollection operator +(TypeMapCollection left, ITypeMap right)
		{
			if (right == null)
			{
				return left;
			}
			if (left == null)
			{
				left = new TypeMapCollection();
			}
			left.Add(right);
			return left;
		}
    }
}
