/*
 * Describes a route entry and merges a partial entry onto a base entry: the partial's own scheme,
 * verb and proxy flag win, the base fills the gaps, and IsProxy falls back to false.
 */
using System;
using System.IO;

namespace Foundation.Routing
{
    public class RouteEntryDefinition : IRouteEntryDefinition
    {
        public string Scheme { get; set; }

        public string Verb { get; set; }

        public string Uri { get; set; }

        public int? Priority { get; set; }

        public bool? IsProxy { get; set; }

        public IRouteEntryDefinition BuildFor( IRouteEntryDefinition baseScheme, bool isStaticPriority = false )
        {
            RouteEntryDefinition next = new RouteEntryDefinition()
            {
                Scheme = this.Scheme ?? baseScheme.Scheme,
                Verb = this.Verb ?? baseScheme.Verb,
                IsProxy = this.IsProxy ?? baseScheme.IsProxy ?? false,
            };

            // The uris are joined only when both are non-blank, so Path.Combine("api", "users")
            // joins them with the platform separator. Otherwise the base uri wins whenever it is
            // non-null.
            if ( !string.IsNullOrWhiteSpace( this.Uri ) && !string.IsNullOrWhiteSpace( baseScheme.Uri ) )
                next.Uri = Path.Combine( baseScheme.Uri, this.Uri );
            else
                next.Uri = baseScheme.Uri ?? this.Uri;

            // Priorities add up unless the base has none or isStaticPriority is set: an own
            // priority of 5 with a base of 10 gives 15, or 5 when static. With no own priority,
            // the base's priority is taken.
            if ( this.Priority.HasValue )
            {
                if(baseScheme.Priority.HasValue == false || isStaticPriority)
                    next.Priority = this.Priority;
                else
                    next.Priority = this.Priority.Value + baseScheme.Priority;
            }
            else
            {
                next.Priority = baseScheme.Priority;
            }
            return next;
        }
    }
}
