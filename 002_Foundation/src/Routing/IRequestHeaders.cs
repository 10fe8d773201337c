/*
 * Read-only, enumerable view of request headers with an indexer, a count, a containment check, and
 * untyped or typed Try lookups by name.
 */
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRequestHeaders : IEnumerable<KeyValuePair<string,object>>
    {
        object this[string name] { get; }
        int Count { get; }
        bool Contains(string name);
        bool TryGetValue(string name,out object value);
        bool TryGet<T>(string name,out T value);
    }
}
