/*
 * Describes one documented address of an API: its scheme, host, optional port, path and verb.
 */
using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    [DataObject("api_path")]
    public interface IApiPath
    {
        string Scheme { get; }
        string Host { get; }
        int? Port { get; }
        string Path { get; }
        string Verb { get; }
    }
}
