/*
 * Tests Foundation's routing by running requests through a RouteProcessor built on a route table
 * that holds AccountsController. Host() creates the environment, table and processor. Send wraps a
 * verb, path and argument map in stub request and response objects and awaits the processor.
 * TestContent gives the arguments as already loaded. TestResponse keeps the action's result in
 * Content, writes through the default response handler into a memory stream and records any
 * exception raised. The tests check dispatch by verb and arguments, JSON rendering, the listed
 * routes, delivery of exceptions and the controller's health counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Diagnostics;
using Foundation.Discovery;
using Foundation.Routing;
using Foundation.Routing.Tables;
using Foundation.Routing.Tokens;
using Foundation.Serialization;
using Foundation.ServiceModel.Clients;
using Xunit;

namespace Tests.Foundation
{
    /// <summary>
    /// The tests reach these actions as /accounts/balance and /accounts/list with READ, and
    /// /accounts/transfer with EXECUTE.
    /// </summary>
    [Api("accounts")]
    public class AccountsController
    {
        [ApiRead("balance")]
        public decimal Balance(string id) => id == "CHK-1" ? 120.50m : 0m;

        [ApiRead("list")]
        public string[] List() => new[] { "CHK-1", "SAV-2" };

        [Api("transfer", Verb = "EXECUTE")]
        public string Transfer(string from, string to, decimal amount)
        {
            // Zero and negative amounts throw; the exception and health-monitor tests use -1 and 0
            // to cause a failure.
            if (amount <= 0) throw new ArgumentOutOfRangeException(nameof(amount));
            return $"{amount} from {from} to {to}";
        }
    }

    public class RoutingTests
    {
        private static (RouteEnvironment, RouteProcessor) Host()
        {
            // The table takes the environment and is then assigned back to it, so the processor
            // and the tests can both reach the routes through environment.Routes.
            var environment = new RouteEnvironment { Serialization = SerializationTypeResolver.Default };
            var table = new RouteTable(environment);
            environment.Routes = table;
            // Registering the controller type turns its annotated methods into routes in this
            // table.
            new RouteTypeControllerCollection { typeof(AccountsController) }.RegisterTo(table.GetRegistration());
            return (environment, new RouteProcessor(environment));
        }

        private static async Task<TestResponse> Send(RouteProcessor processor, string verb, string path, Dictionary<string, object> body = null)
        {
            var request = new TestRequest
            {
                Verb = verb,
                Uri = new RouteUri { Scheme = "http", Host = "127.0.0.1", Path = path },
                Content = new TestContent(body ?? new Dictionary<string, object>())
            };
            var response = new TestResponse();
            // The processor writes its result into the response object, which is returned once the
            // call has completed.
            await processor.ExecuteAsync(request, response);
            return response;
        }

        [Fact]
        public async Task ReadRequestIsDispatchedToTheControllerAndRenderedAsJson()
        {
            var (_, processor) = Host();

            var response = await Send(processor, "READ", "/accounts/balance", new Dictionary<string, object> { ["id"] = "CHK-1" });

            // Content holds the raw decimal, while Body holds the JSON text the default handler
            // wrote; 120.50m keeps its two decimal places as "120.50".
            Assert.Equal(120.50m, response.Content);
            Assert.Equal("120.50", response.Body);
            Assert.Equal("application/json", response.ContentType);
        }

        [Fact]
        public async Task VerbAndArgumentsSelectTheAction()
        {
            var (_, processor) = Host();

            // The trailing slash in the path still resolves to the transfer action.
            var transfer = await Send(processor, "EXECUTE", "/accounts/transfer/", new Dictionary<string, object> { ["from"] = "CHK-1", ["to"] = "SAV-2", ["amount"] = 25m });
            // READ does not match the EXECUTE action, so no action runs and Content stays null.
            var wrongVerb = await Send(processor, "READ", "/accounts/transfer");
            // With the right verb but none of from, to and amount, no action is chosen either, and
            // Content stays null.
            var missingArguments = await Send(processor, "EXECUTE", "/accounts/transfer");

            Assert.Equal("25 from CHK-1 to SAV-2", transfer.Content);
            Assert.Null(wrongVerb.Content);
            Assert.Null(missingArguments.Content);
        }

        [Fact]
        public void RegisteredControllerListsItsRoutes()
        {
            var (environment, _) = Host();

            var controller = Assert.Single(environment.Routes.ListControllers());

            Assert.Equal(typeof(AccountsController), controller.Controller);
            // One behavior for each annotated action: balance, list and transfer.
            Assert.Equal(3, controller.Behaviors.Count);
        }

        [Fact]
        public async Task ExceptionInAnActionReachesTheResponseHandler()
        {
            var (_, processor) = Host();

            // Amount -1 makes Transfer throw. The exception reaches OnExceptionAsync, which stores
            // it. GetBaseException unwraps any exception that wraps it on the way.
            var response = await Send(processor, "EXECUTE", "/accounts/transfer", new Dictionary<string, object> { ["from"] = "a", ["to"] = "b", ["amount"] = -1m });

            Assert.IsType<ArgumentOutOfRangeException>(response.Exception.GetBaseException());
        }

        [Fact]
        public async Task ControllerHealthMonitorCountsRequestsAndFailures()
        {
            var (environment, processor) = Host();

            await Send(processor, "READ", "/accounts/list");
            // Amount 0 also fails the guard, so of the two requests exactly one fails.
            await Send(processor, "EXECUTE", "/accounts/transfer", new Dictionary<string, object> { ["from"] = "a", ["to"] = "b", ["amount"] = 0m });

            var controller = Assert.Single(environment.Routes.ListControllers());
            // The second sample of the rollup is the one the test reads; it must count both
            // requests and the single failure.
            var lastMinute = ((IHaveHealthMonitor)controller).GetHealthMonitor().Rollup().Samples[1];
            Assert.Equal(2, lastMinute.Requests);
            Assert.Equal(1, lastMinute.Failed);
        }

        /// <summary>
        /// Reports itself as loaded, so LoadAsync has nothing to do; the base RequestProperties
        /// holds the argument map.
        /// </summary>
        private class TestContent : RequestProperties, IRequestContent
        {
            public TestContent(object value) : base(value) { }
            public bool HasLoaded => true;
            public Task LoadAsync() => Task.CompletedTask;
            public IRequestContentSourceCollection Sources => null;
            public IRequestContentWriter GetContentWriter() => null;
        }

        /// <summary>
        /// Only Verb, Uri and Content carry values; the other members return null or fixed
        /// defaults.
        /// </summary>
        private class TestRequest : IRouteRequest
        {
            public bool IsSecureConnection => false;
            public bool IsSecureContent => false;
            public IRouteUri Uri { get; set; }
            public string Verb { get; set; }
            public IClientSettings Client => null;
            public IRequestHeaders Headers => null;
            public IRequestTokens Tokens => null;
            public IRequestContent Content { get; set; }
            public IDependencySource Dependencies => null;
            public CancellationToken RequestAborted => CancellationToken.None;
            public string TraceIdentifier => "test";
        }

        private class TestResponse : IRouteResponse
        {
            /// <summary>
            /// Collects whatever the response handler writes; Body decodes it as UTF-8.
            /// </summary>
            private readonly MemoryStream _stream = new MemoryStream();
            public string Body => Encoding.UTF8.GetString(_stream.ToArray());
            public Exception Exception { get; private set; }
            /// <summary>
            /// Counts as started as soon as any byte has been written.
            /// </summary>
            public bool HasStarted => _stream.Length > 0;
            public bool HasCompleted { get; private set; }
            public IResponseHeaders Headers => null;
            public IResponseTokens Tokens => null;
            public string StatusCode { get; set; }
            public string StatusMessage { get; set; }
            public string ContentType { get; set; }
            public long? ContentLength { get; set; }
            public object Content { get; set; }
            public bool SuppressDefaultContentHandler { get; set; }
            public Stream GetResponseStream() => _stream;
            public void RegisterForDispose(IDisposable dispose) { }
            public DefaultRouteResponseDelegate GetDefaultResponseHandler() => RouteProcessor.DefaultResponseHandler;
            public IEnumerable<KeyValuePair<string, RouteResponseDelegate>> ListResponseHandlers() => new KeyValuePair<string, RouteResponseDelegate>[0];
            public void SetResponseHandler(RouteResponseDelegate handler, string id = null, bool? suppressDefault = null) { }
            public void AppendResponseHandler(RouteResponseDelegate handler, string id = null, bool? suppressDefault = null) { }
            public void RemoveResponseHandler(string id) { }
            public void ClearResponseHandlers(bool? suppressDefault = null) { }
            /// <summary>
            /// Runs only the default handler; the Set, Append, Remove and Clear methods do nothing,
            /// so no other handler is ever run.
            /// </summary>
            public Task ExecuteResponseHandlersAsync(IRouteProcessorContext context) => GetDefaultResponseHandler()(context);
            /// <summary>
            /// Marks the response completed only after the handlers have written the body.
            /// </summary>
            public async Task CompleteAsync(IRouteProcessorContext context)
            {
                await ExecuteResponseHandlersAsync(context);
                HasCompleted = true;
            }
            /// <summary>
            /// Keeps the raised exception for the test to inspect and always answers true.
            /// </summary>
            public Task<bool> OnExceptionAsync(IRouteProcessorContext context)
            {
                Exception = context.ExceptionRaised;
                return Task.FromResult(true);
            }
        }
    }
}
