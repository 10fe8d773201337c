/*
 * Read side of dependency lookup: checks availability or fetches a value by type, either plainly
 * or by string index with a failover flag; each of the four forms has a generic twin.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Foundation.Discovery {
    public interface IDependencySource
    {
        bool IsAvailable(Type dependency);
        bool IsAvailable(Type dependency,string index,bool failover);
        bool IsAvailable<T>();
        bool IsAvailable<T>(string index,bool failover);
        bool TryGet(Type dependency,out object value);
        bool TryGet(Type dependency,string index,bool failover,out object value);
        bool TryGet<T>(out T value);
        bool TryGet<T>(string index,bool failover,out T value);
    }
}
