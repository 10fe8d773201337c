/*
 * Read-only set of request tokens keyed by name, enumerable as name and value pairs, with Contains
 * and TryGet lookups.
 */
using System.Collections.Generic;

namespace Foundation.Routing.Tokens
{
    public interface IRequestTokens : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string name] { get; }
        int Count { get; }

        bool Contains(string name);
        bool TryGet(string name, out object token);
    }
}
