/*
 * Runs one request through the routing pipeline: it builds a processor context, finds a behavior
 * through the route table, executes the action and renders the response, raising events before and
 * after each stage. Any event stage that reports a halt ends the run early. Exceptions go first to
 * the event handlers, and to the exception itself when it is an action result, then to the
 * response; they are rethrown only if neither handles them. The static handlers offer a default
 * response: an action result when there is one, otherwise JSON.
 */
using Foundation.Routing.Events;
using Foundation.Routing.Tables;
using Foundation.Serialization.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Foundation.Routing
{

    public class RouteProcessor : IRouteProcessor
    {
        public RouteProcessor(IRouteEnvironment environment)
        {
            Environment = environment;
        }

        public IRouteEnvironment Environment { get; private set; }

        #region Public Processes

        public async Task ExecuteAsync(IRouteRequest request, IRouteResponse response, Func<Task> next = null)
        {
            RouteProcessorContext context = new RouteProcessorContext()
            {
                Processor = this,
                Environment = Environment,
                Request = request ?? throw new ArgumentNullException(nameof(request)),
                Response = response ?? throw new ArgumentNullException(nameof(response)),
            };

            // Dependencies must exist before SetupAsyncLocals, which captures them in the ambient
            // dependency load context.
            context.Dependencies = new RouteProcessorDependencies(context);

            context.SetupAsyncLocals();

            // Both contexts are created before the try block so the exception path can use them.
            IRouteReviewContext reviewContext = context.CreateReviewContext();
            IRouteEventContext eventContext = context.CreateEventContext();

            try
            {
                // onroutestarting
                if (!OnRouteStarting(eventContext)) return;

                // discovery
                if (context.Behavior == null)
                {
                    // Discovery is skipped when a behavior is already set. Additional content and
                    // the controller instance are taken only when the table returns a behavior.
                    IRouteTableResponse tableResponse = await Environment.Routes.FindRouteAsync(reviewContext);

                    if (tableResponse?.Behavior != null)
                    {
                        context.Behavior = tableResponse.Behavior;
                        context.AdditionalContent = tableResponse.AdditionalContent;
                        context.ControllerInstance = tableResponse.Behavior.GetControllerInstance(context);
                    }
                }

                // onroutediscovered
                if (!OnRouteDiscovered(eventContext)) return;

                if (context.Behavior == null)
                {
                    // No route matched: hand the request to the next handler, if there is one, and
                    // write nothing.
                    if (next != null) await next();
                    return;
                }

                // onactionexecuting
                if (!OnActionExecuting(eventContext)) return;

                // action
                context.Response.Content = await context.Behavior.ExecuteAsync(context);

                // onactionexecuted
                if (!OnActionExecuted(eventContext)) return;

                // onrenderexecuting
                if (!OnRenderExecuting(eventContext)) return;

                // render
                await context.Response.CompleteAsync(context);

                // onrenderexecuted
                OnRenderExecuted(eventContext);
            }
            catch (Exception ex)
            {
                // Exception handling is tiered: first the event handlers and exceptions that are
                // action results, then the response's own handler. Each tier runs only while the
                // exception is still unhandled, and the bare throw keeps the original stack trace.
                bool unhandled = true;

                if (unhandled)
                {
                    unhandled = !(await HandleException(context, eventContext, ex));
                }

                if (unhandled)
                {
                    unhandled = !await context.Response.OnExceptionAsync(context);
                }

                if (unhandled)
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, halt, early return and rethrow alike.
                Close(context);
            }
        }

        /// <summary>
        /// Restores the ambient load contexts first, then calls the behavior and environment
        /// finalizers in separate try blocks. A failure in one is traced without skipping the other
        /// or replacing an exception already in flight.
        /// </summary>
        private void Close(RouteProcessorContext context)
        {
            context.Close();

            try
            {
                context.Behavior?.Finalize(context);
            } catch (Exception ex) { Trace.TraceError(ex.ToString()); }

            try
            {
                Environment.Finalize(context);
            } catch(Exception ex) { Trace.TraceError(ex.ToString()); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Only environment handlers run here, because at this point discovery has not yet run.
        /// </summary>
        private bool OnRouteStarting(IRouteEventContext context)
        {
            context.Environment?.Events?.OnRouteStarting(context);

            return !context.WasHalted;
        }

        /// <summary>
        /// Handlers run from most to least specific: controller instance, behavior, controller
        /// definition, environment. Once one halts, the rest are skipped, and the action and render
        /// events follow the same order.
        /// </summary>
        private bool OnRouteDiscovered(IRouteEventContext context)
        {
            if (context.ControllerInstance is IOnRouteDiscovered controller)
            {
                controller.OnRouteDiscovered(context);
            }

            if (!context.WasHalted) context.Behavior?.Events?.OnRouteDiscovered(context);
            if (!context.WasHalted) context.Behavior?.Controller?.Events?.OnRouteDiscovered(context);
            if (!context.WasHalted) context.Environment?.Events?.OnRouteDiscovered(context);

            return !context.WasHalted;
        }

        private bool OnActionExecuted(IRouteEventContext context)
        {
            if (context.ControllerInstance is IOnActionExecuted controller)
            {
                controller.OnActionExecuted(context);
            }

            if (!context.WasHalted) context.Behavior?.Events?.OnActionExecuted(context);
            if (!context.WasHalted) context.Behavior?.Controller?.Events?.OnActionExecuted(context);
            if (!context.WasHalted) context.Environment?.Events?.OnActionExecuted(context);

            return !context.WasHalted;
        }

        private bool OnActionExecuting(IRouteEventContext context)
        {
            if (context.ControllerInstance is IOnActionExecuting controller)
            {
                controller.OnActionExecuting(context);
            }

            if (!context.WasHalted) context.Behavior?.Events?.OnActionExecuting(context);
            if (!context.WasHalted) context.Behavior?.Controller?.Events?.OnActionExecuting(context);
            if (!context.WasHalted) context.Environment?.Events?.OnActionExecuting(context);

            return !context.WasHalted;
        }

        /// <summary>
        /// ExecuteAsync ignores this return value because no stage follows rendering.
        /// </summary>
        private bool OnRenderExecuted(IRouteEventContext context)
        {
            if (context.ControllerInstance is IOnRenderExecuted controller)
            {
                controller.OnRenderExecuted(context);
            }

            if (!context.WasHalted) context.Behavior?.Events?.OnRenderExecuted(context);
            if (!context.WasHalted) context.Behavior?.Controller?.Events?.OnRenderExecuted(context);
            if (!context.WasHalted) context.Environment?.Events?.OnRenderExecuted(context);

            return !context.WasHalted;
        }

        private bool OnRenderExecuting(IRouteEventContext context)
        {
            if (context.ControllerInstance is IOnRenderExecuting controller)
            {
                controller.OnRenderExecuting(context);
            }

            if (!context.WasHalted) context.Behavior?.Events?.OnRenderExecuting(context);
            if (!context.WasHalted) context.Behavior?.Controller?.Events?.OnRenderExecuting(context);
            if (!context.WasHalted) context.Environment?.Events?.OnRenderExecuting(context);

            return !context.WasHalted;
        }

        /// <summary>
        /// Marks the event context faulted and records the exception before any handler sees it.
        /// Returns true when a handler halted, or when the exception is itself an action result
        /// whose execution returns Halt; otherwise the caller still treats it as unhandled.
        /// </summary>
        private async Task<bool> HandleException(IRouteProcessorContext mainContext, IRouteEventContext eventContext, Exception ex)
        {
            eventContext.IsFaulted = true;
            eventContext.ExceptionRaised = ex;

            // onroutexception

            if (eventContext.ControllerInstance is IOnRouteException controller)
            {
                controller.OnRouteException(eventContext);
            }

            if (!eventContext.WasHalted) eventContext.Behavior?.Events?.OnRouteException(eventContext);
            if (!eventContext.WasHalted) eventContext.Behavior?.Controller?.Events?.OnRouteException(eventContext);
            if (!eventContext.WasHalted) eventContext.Environment?.Events?.OnRouteException(eventContext);

            if (!eventContext.WasHalted)
            {
                if (ex is IActionResult actionResult)
                {
                    return (await actionResult.ExecuteResultAsync(mainContext)) == RouteResponseOutcome.Halt;
                }
            }

            return eventContext.WasHalted;
        }

        private Task ExecuteFollowup(Func<Task> next)
        {
            if (next != null) return next();

            return Task.CompletedTask;
        }

        #endregion

        #region Static Processes

        /// <summary>
        /// Tries, in order, the raised exception as an action result (only when faulted), the
        /// response content as an action result, then JSON; the first step returning anything other
        /// than Continue decides the outcome. Continue comes back only when all three pass, for
        /// example with null content.
        /// </summary>
        public static async Task<RouteResponseOutcome> DefaultResponseHandler(IRouteProcessorContext context)
        {
            if (context.IsFaulted)
            {
                RouteResponseOutcome outcome = await ActionResultResponse(context, context.ExceptionRaised);
                if (outcome != RouteResponseOutcome.Continue) return outcome;
            }

            RouteResponseOutcome renderAttempt = await ActionResultResponse(context, context.Response.Content);
            if (renderAttempt != RouteResponseOutcome.Continue) return renderAttempt;

            RouteResponseOutcome output = await JsonResponse(context);
            if (output != RouteResponseOutcome.Continue) return output;

            return RouteResponseOutcome.Continue;
        }

        public static Task<RouteResponseOutcome> ActionResultResponse(IRouteProcessorContext context, object model)
        {
            // Anything that is not an action result, including null, gives Continue so the next
            // strategy can try.
            if (model == null || !(model is IActionResult actionResult)) return Task.FromResult(RouteResponseOutcome.Continue);

            return actionResult.ExecuteResultAsync(context);
        }


        /// <summary>
        /// Serializes non-null content as UTF-8 JSON into the response stream and reports Halt. A
        /// blank content type becomes application/json. The behavior's return type map guides
        /// serialization, with the method's declared return type used when there is no map, and the
        /// write uses the request's abort token.
        /// </summary>
        public static async Task<RouteResponseOutcome> JsonResponse(IRouteProcessorContext context)
        {
            if (context.Response.Content == null) return RouteResponseOutcome.Continue;

            if (string.IsNullOrWhiteSpace(context.Response.ContentType))
            {
                context.Response.ContentType = "application/json";
            }

            JsonSerializationOptions options = new JsonSerializationOptions()
            {
                TypeResolver = context.Environment.Serialization,
                AssignableMap = context.Behavior.ReturnTypeMap
            };
            if (options.AssignableMap == null) options.AssignableFrom = context.Behavior.Method.ReturnType;

            string json = JsonSerializer.Serialize(context.Response.Content, options);
            Stream stream = context.Response.GetResponseStream();

            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(json);
            await stream.WriteAsync(buffer, 0, buffer.Length, context.Request.RequestAborted);

            return RouteResponseOutcome.Halt;
        }

        #endregion
    }

}
