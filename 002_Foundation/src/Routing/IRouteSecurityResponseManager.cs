/*
 * Produces the security responses for a route run, with one async method per case: authentication
 * required, access denied, secure connection or secure content required, and integrated
 * authentication requested.
 */
using System.Threading.Tasks;

namespace Foundation.Routing
{
    public interface IRouteSecurityResponseManager
    {
        Task AuthenticationRequiredAsync(IRouteProcessorContext context);
        Task AccessDeniedAsync(IRouteProcessorContext context);
        Task SecureConnectionRequiredAsync(IRouteProcessorContext context);
        Task SecureContentRequiredAsync(IRouteProcessorContext context);
        Task IntegratedAuthenticationRequestedAsync(IRouteProcessorContext context);
    }
}
