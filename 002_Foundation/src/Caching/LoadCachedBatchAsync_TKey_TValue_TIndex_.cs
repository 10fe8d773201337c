/*
 * Batch loader that passes each key, value and index to appendEntry.
 */
namespace Foundation.Caching
{
    using System;
    using System.Threading.Tasks;

    public delegate Task LoadCachedBatchAsync<TKey, TValue, TIndex>(Action<TKey, TValue, TIndex> appendEntry);
}
