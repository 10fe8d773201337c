/*
 * Describes a serializable URI pattern of optional scheme, host, port, path and priority, used to
 * decide whether a requested URI falls under a registered one. A part left null or blank in the
 * pattern matches any value. TryParse builds a pattern from text, and MakeReadOnly copies one into
 * a RouteUriReadOnly.
 */
using System;
using Foundation.Serialization;

namespace Foundation.Routing
{
    [DataObject("route_uri")]
    public class RouteUri : IRouteUri
    {
        [DataProperty("scheme")]
        public string Scheme { get; set; }

        [DataProperty("host")]
        public string Host { get; set; }

        [DataProperty("port")]
        public int? Port { get; set; }

        [DataProperty("path")]
        public string Path { get; set; }

        /// <summary>
        /// Priority plays no part in IsChildUri. MakeReadOnly copies it, and TryParse never sets
        /// it.
        /// </summary>
        [DataProperty("priority")]
        public int? Priority { get; set; }

        public virtual bool IsChildUri(IRouteUri requested)
        {
            return IsChildUri(this, requested);
        }

        public virtual IRouteUri MakeReadOnly()
        {
            return new RouteUriReadOnly
            {
                Scheme = Scheme,
                Host = Host,
                Port = Port,
                Path = Path,
                Priority = Priority
            };
        }

        public static bool IsChildUri(IRouteUri parent, IRouteUri child)
        {
            if (!string.IsNullOrWhiteSpace(parent.Scheme))
                if (!string.Equals(parent.Scheme.Trim(), child.Scheme?.Trim(), StringComparison.OrdinalIgnoreCase)) return false;

            if (!string.IsNullOrWhiteSpace(parent.Host))
                if (!string.Equals(parent.Host.Trim(), child.Host?.Trim(), StringComparison.OrdinalIgnoreCase)) return false;

            // When the parent names a port, a child with no port fails the match.
            if (parent.Port != null)
                if (child.Port == null || parent.Port.Value != child.Port.Value) return false;

            if (!string.IsNullOrWhiteSpace(parent.Path))
                if (string.IsNullOrWhiteSpace(child.Path) || !child.Path.Trim().StartsWith(parent.Path.Trim(), StringComparison.OrdinalIgnoreCase)) return false;

            return true;
        }

        public static bool TryParse(string value, out RouteUri result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = null;
                return false;
            }

            // A value that is not an absolute URI becomes a path-only pattern. So does a
            // leading-slash value that Uri parses as a local non-UNC file URI. For example,
            // "/api/users" yields Path "/api/users" with scheme, host and port all null.
            if (!Uri.TryCreate(value, UriKind.Absolute, out Uri uri) || (uri.IsFile && !uri.IsUnc && value.StartsWith("/", StringComparison.Ordinal)))
            {
                result = new RouteUri { Path = value };
                return true;
            }

            result = new RouteUri
            {
                Scheme = uri.IsUnc ? null : uri.Scheme,
                Host = uri.Host,
                Path = uri.PathAndQuery
            };

            if (uri.Port > 0) result.Port = uri.Port;
            return true;
        }
    }
}
