/*
 * Read-only view of an incoming request: security flags, uri and verb, client settings, headers,
 * tokens and content, plus a dependency source, a cancellation token for abort and a trace
 * identifier.
 */
using System;
using Foundation.Collections;
using Foundation.Discovery;
using Foundation.Serialization;
using Foundation.ServiceModel.Clients;
using Foundation.Routing.Tokens;
using System.Threading;

namespace Foundation.Routing
{
    public interface IRouteRequest
    {
        bool IsSecureConnection { get; }
        /// <summary>
        /// Kept apart from IsSecureConnection, so connection security and content security are
        /// reported separately.
        /// </summary>
        bool IsSecureContent { get; }

        IRouteUri Uri { get; }
        string Verb { get; }

        IClientSettings Client { get; }
        IRequestHeaders Headers { get; }
        IRequestTokens Tokens { get; }
        IRequestContent Content { get; }

        IDependencySource Dependencies { get; }
        CancellationToken RequestAborted { get; }
        string TraceIdentifier { get; }
    }
}
