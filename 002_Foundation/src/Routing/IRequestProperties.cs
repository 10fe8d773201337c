/*
 * Navigable view over request data whose IsValue, IsDictionary and IsCollection flags tell which
 * shape it has. Items are read by integer index or by path with a pathStart, listed as values,
 * nested property views or key pairs, and looked up Try-style either as raw values or as nested
 * IRequestProperties.
 */
using Foundation.Configuration;
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRequestProperties
    {
        object this[int index] { get; }
        object this[string path,int pathStart=0] { get; }
        bool IsValue { get; }
        bool IsDictionary { get; }
        bool IsCollection { get; }
        int Count { get; }
        object GetValue();
        IEnumerable<object> ListValues();
        IEnumerable<IRequestProperties> ListProperties();
        IEnumerable<KeyValuePair<string,object>> ListKeyValues();
        IEnumerable<KeyValuePair<string,IRequestProperties>> ListKeyProperties();
        bool Contains(string path,int pathStart=0);
        bool TryGetProperties(string path,out IRequestProperties value);
        bool TryGetProperties(string path,int pathStart,out IRequestProperties value);
        bool TryGetValue(string path,out object value);
        bool TryGetValue(string path,int pathStart,out object value);
    }
}
