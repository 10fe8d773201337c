/*
 * Distinguishes a default endpoint from one bound to a specific host.
 */
namespace Foundation.Discovery{
    public enum ServiceEndpointType
    {
        Default,
        HostSpecific
    }
}
