/*
 * Adds an Authorization header to outgoing HTTP requests, using a token taken from an injected
 * dependency container. OnBeforeSend runs the base client's pre-send step first and then
 * AppendAuthorizationToken. The static method can also be called directly with any message and
 * container.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Foundation.Discovery;
using Foundation.Security.Tokens;
using Foundation.Serialization;

namespace Foundation.Http
{
    public class AuthorizedRestClient
        : DiscoverableRestClient
    {
        public AuthorizedRestClient()
        {
        }

        public AuthorizedRestClient(string configPath)
            : base(configPath)
        {
        }

        [DataDependency]
        protected IDependencyLoadContext Dependencies { get; set; }

        public override void OnBeforeSend(HttpClient client, HttpRequestMessage message)
        {
            base.OnBeforeSend(client, message);
            AppendAuthorizationToken(message, Dependencies);
        }

        public static void AppendAuthorizationToken(HttpRequestMessage message, IDependencyLoadContext dependencies)
        {
            // If there is no container, no registered token, or a blank token value, the method
            // returns without touching the message, so no empty header is ever written.
            if (dependencies is null ||
                !dependencies.Container.TryGet(out IAuthorizationToken token) ||
                string.IsNullOrWhiteSpace(token?.Value))
            {
                return;
            }

            // A blank token type falls back to the Bearer scheme. Any other type is trimmed, so "
            // Basic " is sent as "Basic".
            var authScheme = string.IsNullOrWhiteSpace(token.Type) ? "Bearer" : token.Type.Trim();

            message.Headers.Authorization = new AuthenticationHeaderValue(authScheme, token.Value);
        }
    }
}
