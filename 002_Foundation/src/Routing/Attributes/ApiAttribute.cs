using System;
using System.Collections.Generic;

namespace Foundation.Routing
{
    /// <summary>
    /// Marks a controller class, or one of its methods, as reachable under a uri. On a class the
    /// uri is the base of every method route; on a method it is joined to that base.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ApiAttribute : Attribute, IRouteEntryAttribute, IRouteEntryDefinition
    {
        public ApiAttribute()
        {
        }

        public ApiAttribute(string uri)
        {
            Uri = uri;
        }

        public string Scheme { get; set; }

        public string Verb { get; set; }

        public string Uri { get; set; }

        public int? Priority { get; set; }

        public bool? IsProxy { get; set; }

        public IRouteEntryDefinition BuildFor(IRouteEntryDefinition baseScheme, bool isStaticPriority = false)
        {
            return new RouteEntryDefinition()
            {
                Scheme = Scheme,
                Verb = Verb,
                Uri = Uri,
                Priority = Priority,
                IsProxy = IsProxy
            }.BuildFor(baseScheme, isStaticPriority);
        }

        public virtual IEnumerable<IRouteEntryDefinition> ListRoutes()
        {
            yield return this;
        }
    }

    /// <summary>
    /// Marks a controller method as answering READ requests under a uri.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ApiReadAttribute : ApiAttribute
    {
        public ApiReadAttribute()
        {
            Verb = RouteVerbs.Read;
        }

        public ApiReadAttribute(string uri)
            : base(uri)
        {
            Verb = RouteVerbs.Read;
        }
    }
}
