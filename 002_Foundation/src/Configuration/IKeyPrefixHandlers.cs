/*
 * Contract for a lockable registry that maps key prefixes, which may be null, to ProcessKeyPrefix
 * handlers, compared with its Comparer.
 */
namespace Foundation.Configuration
{
    using System.Collections.Generic;

    public interface IKeyPrefixHandlers : IEnumerable<KeyValuePair<string, ProcessKeyPrefix>>
    {
        bool IsLocked
        {
            get;
        }

        int Count
        {
            get;
        }

        IEqualityComparer<string> Comparer
        {
            get;
        }

        bool ContainsPrefix(string? prefix);

        ProcessKeyPrefix? Get(string? prefix);

        bool TryGet(string? prefix, out ProcessKeyPrefix? action);

        void Add(string? prefix, ProcessKeyPrefix action);

        void Set(string? prefix, ProcessKeyPrefix action);

        bool Remove(string? prefix);

        ILockRemovalToken Lock();
    }
}
