/*
 * Batch loader that passes each key and value to appendEntry.
 */
namespace Foundation.Caching
{
    using System;
    using System.Threading.Tasks;

    public delegate Task LoadCachedBatchAsync<TKey, TValue>(Action<TKey, TValue> appendEntry);
}
