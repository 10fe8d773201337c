/*
 * Defines the outgoing response and its handler pipeline. Handlers are RouteResponseDelegates kept
 * under string ids. They can be set, appended, removed, cleared or listed as id and handler pairs,
 * and ExecuteResponseHandlersAsync runs them with the processor context. A default handler is
 * exposed separately, and SuppressDefaultContentHandler turns off the default content handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Foundation.Http;
using Foundation.ServiceModel;
using Foundation.Routing.Tokens;

namespace Foundation.Routing
{
    /// <summary>
    /// Each handler receives its id and the processor context. It returns whether processing
    /// continues or halts.
    /// </summary>
    public delegate Task<RouteResponseOutcome> RouteResponseDelegate(String id, IRouteProcessorContext context);

    public enum RouteResponseOutcome
    {
        Continue,
        Halt
    }

    public interface IRouteResponse
    {
        bool HasStarted { get; }
        bool HasCompleted { get; }

        IResponseHeaders Headers { get; }
        IResponseTokens Tokens { get; }

        String StatusCode { get; set; }
        String StatusMessage { get; set; }
        String ContentType { get; set; }
        Int64? ContentLength { get; set; }
        Object Content { get; set; }
        /// <summary>
        /// Can also be changed through the suppressDefault arguments on the handler methods below,
        /// which default to null and so leave this flag as it is when omitted.
        /// </summary>
        bool SuppressDefaultContentHandler { get; set; }

        Stream GetResponseStream();
        void RegisterForDispose(IDisposable dispose);

        DefaultRouteResponseDelegate GetDefaultResponseHandler();
        IEnumerable<KeyValuePair<string, RouteResponseDelegate>> ListResponseHandlers();
        void SetResponseHandler(RouteResponseDelegate handler, string id = default, bool? suppressDefault = default);
        void AppendResponseHandler(RouteResponseDelegate handler, string id = default, bool? suppressDefault = default);
        void RemoveResponseHandler(string id);
        void ClearResponseHandlers(bool? suppressDefault = default);

        Task ExecuteResponseHandlersAsync(IRouteProcessorContext context);
        Task CompleteAsync(IRouteProcessorContext context);
        Task<bool> OnExceptionAsync(IRouteProcessorContext context);
    }
}
