/*
 * Names the standard HTTP method strings as static fields so callers share one spelling for each
 * verb.
 */
namespace Foundation.Http
{
    public static class HttpVerbs
    {
        public static readonly string Get = "GET";
        public static readonly string Post = "POST";
        public static readonly string Put = "PUT";
        public static readonly string Delete = "DELETE";
        public static readonly string Patch = "PATCH";
        public static readonly string Head = "HEAD";
        public static readonly string Options = "OPTIONS";
    }
}
