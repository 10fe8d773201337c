/*
 * Broad HTTP response categories; Unknown is the zero default.
 */
namespace Foundation.Http {
    public enum HttpResponseClass {
        Unknown,
        Success,
        Informational,
        Redirection,
        ClientError,
        ServerError,
    }
}
