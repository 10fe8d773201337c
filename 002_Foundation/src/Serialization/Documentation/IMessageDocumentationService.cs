/*
 * Discoverable service that returns message definitions for one request or for a collection of
 * requests. MessageDocumentationService is its default implementation.
 */
using System.Collections.Concurrent;
using Foundation.Collections;
using Foundation.Discovery;

namespace Foundation.Serialization.Documentation
{
    [ServiceDiscovery("Foundation.Serialization.Documentation", DefaultType = typeof(MessageDocumentationService))]
    public interface IMessageDocumentationService
    {
        IMessageDefinitionCollection GetMessageDefinitions(MessageDefinitionRequest definition);
        IMessageDefinitionCollection GetMessageDefinitions(MessageDefinitionRequestCollection definitions);
    }
}
