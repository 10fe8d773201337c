/*
 * Extracts an index key from a value; returns false when the value has none.
 */
namespace Foundation.Caching
{
    public delegate bool TryGetIndexKey<TValue, TIndex>(TValue value, out TIndex key);
}
