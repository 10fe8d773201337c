/*
 * Lets a component receive an IServiceEndpoint through ForServiceEndpoint.
 */
namespace Foundation.Discovery {
    public interface IWantServiceEndpoint
    {
        void ForServiceEndpoint(IServiceEndpoint endpoint);
    }
}
