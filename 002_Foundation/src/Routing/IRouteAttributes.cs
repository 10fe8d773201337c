/*
 * Read-only list of route attribute objects with typed searches: first match, Try-style match or
 * all matches, each optionally filtered by a predicate.
 */
using System;
using System.Collections.Generic;

namespace Foundation.Routing {
    public interface IRouteAttributes : IReadOnlyList<object>
    {
        T Find<T>();
        T Find<T>(Func<T,bool> predicate);
        bool TryFind<T>(out T instance);
        bool TryFind<T>(Func<T,bool> predicate,out T instance);
        IEnumerable<T> FindAll<T>();
        IEnumerable<T> FindAll<T>(Func<T,bool> predicate);
    }
}
