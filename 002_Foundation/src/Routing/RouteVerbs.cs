/*
 * Names route verbs as uppercase strings. The path tables trim verbs and compare them ignoring
 * case, so "read" and " READ " reach the same list as Read. These are static readonly fields
 * rather than constants, so they cannot be used as attribute arguments or switch case labels.
 */
namespace Foundation.Routing
{
    public class RouteVerbs
    {
        public static readonly string Create = "CREATE";
        public static readonly string Read = "READ";
        public static readonly string Update = "UPDATE";
        public static readonly string Delete = "DELETE";
        public static readonly string Execute = "EXECUTE";
        public static readonly string Search = "SEARCH";
        public static readonly string Patch = "PATCH";
        public static readonly string Move = "MOVE";
        public static readonly string Copy = "COPY";
        public static readonly string Lock = "LOCK";
        public static readonly string Unlock = "UNLOCK";
        public static readonly string Headers = "HEADERS";
    }
}
