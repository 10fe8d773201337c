/*
 * Changes request content by path: merges an object, sets, inserts and removes values, and hands
 * back the resulting IRequestContent. Many overloads take a pathStart integer beside the path,
 * defaulting to 0 where a default is given. Insert positions are optional and passed as a nullable
 * index.
 */
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRequestContentWriter
    {
        IRequestContent GetRequestContent();
        void Merge(object value);
        void Set(string path,object value);
        void Set(string path,int pathStart,object value);
        void Insert(object value,int? index=null);
        void Insert(string path,object value,int? index=null);
        void Insert(string path,int pathStart,object value,int? index=null);
        void InsertRange(IEnumerable<object> values);
        void InsertRange(string path,IEnumerable<object> values);
        void InsertRange(string path,int pathStart,IEnumerable<object> values);
        bool Remove(string path,int pathStart=0);
        void RemoveAt(int removeIndex);
        bool RemoveAt(string path,int removeIndex,int pathStart=0);
    }
}
