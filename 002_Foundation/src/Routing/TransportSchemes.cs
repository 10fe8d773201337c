/*
 * Names the transport schemes in lowercase. RouteUri compares schemes ignoring case, so "HTTP" in
 * a request still matches Http.
 */
namespace Foundation.Routing
{
    public static class TransportSchemes
    {
        public static readonly string Http = "http";
        public static readonly string SecureHttp = "https";
        public static readonly string WebSocket = "ws";
        public static readonly string SecureWebSocket = "wss";
    }
}
