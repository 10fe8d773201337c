/*
 * Writable dependency source that registers per-type entries as fixed values or as fetch
 * functions, and separately registers indexed entries resolved through a TryKeyedDependency
 * callback. Plain and indexed registrations each have their own remove and clear methods.
 */
using System;

namespace Foundation.Discovery {
    public interface IDependencyManager : IDependencySource
    {
        void SetValue(Type dependency,object value);
        void Set(Type dependency,Func<object> fetch);
        void SetValue<TDependency>(object value);
        void Set<TDependency>(Func<object> fetch);
        void SetIndexed(Type dependency,TryKeyedDependency fetch);
        void SetIndexed<TDependency>(TryKeyedDependency fetch);
        bool Remove(Type dependency);
        bool Remove<TDependency>();
        bool RemoveIndexed(Type dependency);
        bool RemoveIndexed<TDependency>();
        void Clear();
        void ClearIndexed();
    }
}
