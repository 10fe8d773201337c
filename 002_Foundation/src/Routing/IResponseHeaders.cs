/*
 * Writable, enumerable response header set that adds write members to the request-side read
 * members: it sets values, appends one or many values to a header at an optional index, and
 * removes a whole header or one value at a position.
 */
using System.Collections.Generic;

namespace Foundation.Routing
{
    public interface IResponseHeaders : IEnumerable<KeyValuePair<string,object>>
    {
        object this[string name] { get; set; }
        int Count { get; }
        bool Contains(string name);
        bool TryGetValue(string name,out object value);
        bool TryGet<T>(string name, out T value);
        void Set(string name,object value);
        void AppendValue(string name,object value,int? index=null);
        void AppendValues(string name,IEnumerable<object> values,int? index=null);
        bool Remove(string name);
        bool RemoveAt(string name,int removeIndex);
    }
}
