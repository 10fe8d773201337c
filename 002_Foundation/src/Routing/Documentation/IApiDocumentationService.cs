/*
 * Declares the discoverable documentation service. It extends message documentation with a list of
 * documented services and a lookup of one service's documentation by its uri.
 */
using Foundation.Discovery;
using Foundation.Http;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    [ServiceDiscovery("Foundation.Routing.Documentation", DefaultType = typeof(ApiDocumentationService))]
    public interface IApiDocumentationService : IMessageDocumentationService
    {
        IServiceDocumentationCollection ListServices();
        IServiceDocumentation GetService(string uri);
    }
}
