/*
 * Runs calls against a TService implementation obtained lazily through a Behavior delegate, which
 * may come from ServiceDiscovery, a fixed instance or any async factory. Execute and ExecuteAsync
 * wrap each call in a pipeline: collect handlers, let one short-circuit before the call, map a
 * thrown exception to an anomaly response, then let one replace the result. At each stage the
 * synchronous handlers run before the asynchronous ones. ServiceClientEvents is a ready-made
 * synchronous handler that claims null results and throws AnomalyException for configured faults.
 * The two-parameter subclass resolves the behavior through DiscoverAsync<TDefault>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using Foundation.Discovery;
namespace Foundation.ServiceModel
{

    /// <summary>
    /// A container for behavioral interfaces.
    /// </summary>
    public class ServiceClient<TService> : IDependencyContainer
        where TService : class
    {
        /// <summary>
        /// Create a client which discovers behavior on-demand.
        /// </summary>
        public ServiceClient(string service = null, string version = null)
        {
            // This call has to stay in this constructor body; moved into another method, it would
            // report that method's assembly instead of the constructing code's.
            var caller = Assembly.GetCallingAssembly();
            var discovery = new ServiceDiscovery<TService>(caller, service, version);
            // Only the method group is stored, so no discovery runs until Behavior is invoked,
            // which GetBehavior does on every synchronous Execute.
            Behavior = discovery.DiscoverAsync;
        }
        public ServiceClient(IDiscoveryLoadContext context, string service = null, string version = null)
        {
            var discovery = new ServiceDiscovery<TService>(context, service, version);
            Behavior = discovery.DiscoverAsync;
        }
        public ServiceClient(ServiceDiscovery<TService> discovery)
        {
            Behavior = discovery.DiscoverAsync;
        }
        /// <summary>
        /// A fixed instance is wrapped in an already completed task, so GetBehavior gets it without
        /// waiting.
        /// </summary>
        public ServiceClient(TService behavior)
        : this(() => Task.FromResult(behavior)) {}
        public ServiceClient(Func<Task<TService>> behavior)
        {
            Behavior = behavior;
        }
        protected Func<Task<TService>> Behavior { get; set; }
        /// <summary>
        /// Blocks on the async Behavior with GetAwaiter().GetResult(), so synchronous paths wait
        /// for discovery and see its exception directly rather than wrapped in an
        /// AggregateException.
        /// </summary>
        protected virtual TService GetBehavior()
        => Behavior().GetAwaiter().GetResult();
        /// <summary>
        /// Resolves the behavior only when the sequence is enumerated, and again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<object> GetContainerDependencies()
        {
            yield return GetBehavior();
        }

        /// <summary>
        /// Fallback handler, used only when a call passes no events argument.
        /// </summary>
        public IServiceClientEvents Events { get; set; }
        public IServiceClientAsyncEvents AsyncEvents { get; set; }
        /// <summary>
        /// Calls the task with no handlers, exception mapping or result checks; anything the task
        /// throws reaches the caller.
        /// </summary>
        public virtual TResponse UnsafeExecute<TResponse>(Func<TService, TResponse> task)
        {
            var svc = GetBehavior();
            return task(svc);
        }
        /// <summary>
        /// Uses TResponse itself as the anomaly type, so TResponse must implement IAnomalyContainer
        /// and have a parameterless constructor.
        /// </summary>
        public virtual TResponse Execute<TResponse>(Func<TService, TResponse> task, IServiceClientEvents events = null)
            where TResponse : IAnomalyContainer, new()
        {
            return Execute<TResponse, TResponse>(task, events);
        }
        /// <summary>
        /// TAnomaly is the concrete type built for error responses; it must derive from TResponse
        /// so it can be returned in its place.
        /// </summary>
        public virtual TResponse Execute<TResponse, TAnomaly>(Func<TService, TResponse> task, IServiceClientEvents events = null)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            var svc = GetBehavior();
            // Passes null for async events, so only this client, the behavior or the AsyncEvents
            // property can supply async handlers here.
            SetupHandlers(svc, events, null, out var handlers, out var asyncHandlers);
            if (BeforeTaskExecution<TResponse, TAnomaly>(svc, handlers, out var result))
                return result;
            // The blocking wait on async handlers happens only when some exist, so with none
            // registered the synchronous path never blocks here.
            if (0 < asyncHandlers.Count)
            {
                var handled = BeforeTaskExecution<TResponse, TAnomaly>(svc, asyncHandlers).GetAwaiter().GetResult();
                // A null or unsuccessful Try means no async handler claimed this stage, and
                // execution continues.
                if (handled != null && handled.Success)
                    return handled.Result;
            }
            try
            {
                result = task(svc);
            }
            catch (Exception ex)
            {
                // Exceptions marked IServiceClientException are rethrown untouched, bypassing
                // every handler.
                if (ex is IServiceClientException)
                    throw;
                // ServiceClientEvents sets a response here but returns false unless it rethrows,
                // so its mapped value is not used.
                if (OnTaskException<TResponse, TAnomaly>(svc, handlers, ex, out result))
                    return result;
                if (0 < asyncHandlers.Count)
                {
                    var handled = OnTaskException<TResponse, TAnomaly>(svc, asyncHandlers, ex).GetAwaiter().GetResult();
                    if (handled != null && handled.Success)
                        return handled.Result;
                }

                // When no handler claims the exception, an UnhandledException anomaly of type
                // TAnomaly built from ex is returned, so the caller gets a response instead of a
                // throw.
                return Responses.UnhandledException<TAnomaly>(ex);
            }
            // When a synchronous after-handler claims the response, the replacement it set is
            // returned.
            if (AfterTaskExecution<TResponse, TAnomaly>(svc, handlers, result, out var changeTo))
                return changeTo;
            if (0 < asyncHandlers.Count)
            {
                var handled = AfterTaskExecution<TResponse, TAnomaly>(svc, asyncHandlers, result).GetAwaiter().GetResult();
                if (handled != null && handled.Success)
                    return handled.Result;
            }
            // Reached only when no handler replaced the result; the task's own value is returned,
            // null included.
            return result;
        }

        /// <summary>
        /// Awaits Behavior, then runs the task synchronously on the service with no handlers.
        /// </summary>
        public virtual async Task<TResponse> UnsafeExecuteAsync<TResponse>(Func<TService, TResponse> task)
        {
            var svc = await Behavior();
            return task(svc);
        }

        public virtual Task<TResponse> ExecuteAsync<TResponse>(Func<TService, Task<TResponse>> task, IServiceClientEvents events = null, IServiceClientAsyncEvents asyncEvents = null)
            where TResponse : IAnomalyContainer, new()
        {
            return ExecuteAsync<TResponse, TResponse>(task, events, asyncEvents);
        }

        public virtual async Task<TResponse> ExecuteAsync<TResponse, TAnomaly>(Func<TService, Task<TResponse>> task, IServiceClientEvents events = null, IServiceClientAsyncEvents asyncEvents = null)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            // Unlike Execute, this path awaits Behavior and honors the asyncEvents argument.
            var behavior = await Behavior();
            SetupHandlers(behavior, events, asyncEvents, out var handlers, out var asyncHandlers);
            if (BeforeTaskExecution<TResponse, TAnomaly>(behavior, handlers, out var response))
                return response;
            if (0 < asyncHandlers.Count)
            {
                var handled = await BeforeTaskExecution<TResponse, TAnomaly>(behavior, asyncHandlers);
                if (handled != null && handled.Success)
                    return handled.Result;
            }
            try
            {
                // Task.Run starts the task delegate on the thread pool, so even code it runs
                // before its first await stays off the caller's thread, and exceptions it throws
                // there surface at this await and are caught below.
                response = await Task.Run(() => task(behavior));
            }
            catch (Exception ex)
            {
                if (ex is IServiceClientException)
                    throw;
                if (OnTaskException<TResponse, TAnomaly>(behavior, handlers, ex, out response))
                    return response;
                if (0 < asyncHandlers.Count)
                {
                    var handled = await OnTaskException<TResponse, TAnomaly>(behavior, asyncHandlers, ex);
                    if (handled != null && handled.Success)
                        return handled.Result;
                }

                // Same fallback as the synchronous path: an unclaimed exception becomes an
                // UnhandledException anomaly.
                return Responses.UnhandledException<TAnomaly>(ex);
            }
            if (AfterTaskExecution<TResponse, TAnomaly>(behavior, handlers, response, out var changeTo))
                return changeTo;
            if (0 < asyncHandlers.Count)
            {
                var handled = await AfterTaskExecution<TResponse, TAnomaly>(behavior, asyncHandlers, response);
                if (handled != null && handled.Success)
                    return handled.Result;
            }
            return response;
        }
        /// <summary>
        /// The lists are rebuilt on every call, and their order sets priority because each stage
        /// stops at the first handler that claims it: this client if a subclass implements the
        /// interface, then the behavior if it does, then the per-call events or, failing that, the
        /// client-wide property. Example: a behavior implementing IServiceClientEvents plus an
        /// events argument gives sync = [behavior, events], and Events is ignored.
        /// </summary>
        protected virtual void SetupHandlers(
            TService behavior,
            IServiceClientEvents syncEvents,
            IServiceClientAsyncEvents asyncEvents,
            out IList<IServiceClientEvents> sync,
            out IList<IServiceClientAsyncEvents> async)
        {
            sync = new List<IServiceClientEvents>();
            if (this is IServiceClientEvents behaviorClientSync)
                sync.Add(behaviorClientSync);
            if (behavior is IServiceClientEvents behaviorSync)
                sync.Add(behaviorSync);
            if (syncEvents != null)
                sync.Add(syncEvents);
            else if(Events != null)
                sync.Add(Events);

            async = new List<IServiceClientAsyncEvents>();
            if (this is IServiceClientAsyncEvents behaviorClientAsync)
                async.Add(behaviorClientAsync);
            if (behavior is IServiceClientAsyncEvents behaviorAsync)
                async.Add(behaviorAsync);
            if (asyncEvents != null)
                async.Add(asyncEvents);
            else if(AsyncEvents != null)
                async.Add(AsyncEvents);
        }
        protected virtual bool BeforeTaskExecution<TResponse, TAnomaly>(object behavior, IList<IServiceClientEvents> events, out TResponse response)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            // Each handler overwrites response through its out parameter; callers use response
            // only when true is returned.
            response = default(TResponse);
            foreach(var handler in events)
                if (handler.BeforeTaskExecution<TResponse, TAnomaly>(behavior, out response))
                    return true;
            return false;
        }
        /// <summary>
        /// Awaits handlers one at a time in list order; a null Try from a handler counts as
        /// unclaimed, and Try&lt;TResponse&gt;.Failed is returned when none succeeds.
        /// </summary>
        protected virtual async Task<Try<TResponse>> BeforeTaskExecution<TResponse, TAnomaly>(object behavior, IList<IServiceClientAsyncEvents> events)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            foreach(var handler in events)
            {
                var handled = await handler.BeforeTaskExecutionAsync<TResponse, TAnomaly>(behavior);
                if (handled != null && handled.Success)
                    return handled;
            }
            return Try<TResponse>.Failed;
        }
        protected virtual bool AfterTaskExecution<TResponse, TAnomaly>(object behavior, IList<IServiceClientEvents> events, TResponse response, out TResponse changeTo)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            // As with BeforeTaskExecution, changeTo only matters when a handler returns true.
            changeTo = default(TResponse);
            foreach(var handler in events)
                if (handler.AfterTaskExecution<TResponse, TAnomaly>(behavior, response, out changeTo))
                    return true;
            return false;
        }
        protected virtual async Task<Try<TResponse>> AfterTaskExecution<TResponse, TAnomaly>(object behavior, IList<IServiceClientAsyncEvents> events, TResponse response)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            foreach(var handler in events)
            {
                var handled = await handler.AfterTaskExecutionAsync<TResponse, TAnomaly>(behavior, response);
                if (handled != null && handled.Success)
                    return handled;
            }
            return Try<TResponse>.Failed;
        }
        /// <summary>
        /// Stops at the first handler that returns true and keeps its out value.
        /// </summary>
        protected virtual bool OnTaskException<TResponse, TAnomaly>(object behavior, IList<IServiceClientEvents> events, Exception thrown, out TResponse response)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            foreach(var handler in events)
                if (handler.OnTaskException<TResponse, TAnomaly>(behavior, thrown, out response))
                    return true;
            // Reset only after the loop, so any value set by a handler that returned false is
            // discarded.
            response = default(TResponse);
            return false;
        }
        protected virtual async Task<Try<TResponse>> OnTaskException<TResponse, TAnomaly>(object behavior, IList<IServiceClientAsyncEvents> events, Exception thrown)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            foreach(var handler in events)
            {
                var handled = await handler.OnTaskExceptionAsync<TResponse, TAnomaly>(behavior, thrown);
                if (handled != null && handled.Success)
                    return handled;
            }
            return Try<TResponse>.Failed;
        }
        /// <summary>
        /// A string converts into a discovery-based client for the named service with no version.
        /// </summary>
        public static implicit operator ServiceClient<TService>(string right)
            => new ServiceClient<TService>(right);
        public static implicit operator ServiceClient<TService>(TService right)
            => new ServiceClient<TService>(right);
        public static implicit operator ServiceClient<TService>(Func<Task<TService>> right)
            => new ServiceClient<TService>(right);
        public static implicit operator ServiceClient<TService>(ServiceDiscovery<TService> right)
            => new ServiceClient<TService>(right);
    }

    /// <summary>
    /// Ready-made synchronous handler driven by its properties. It never short-circuits before a
    /// call. After a call, it claims null results and throws for configured faults. On an
    /// exception, it either rethrows it or leaves it to later handlers.
    /// </summary>
    public class ServiceClientEvents : IServiceClientEvents
    {
        /// <summary>
        /// Actor names whose non-informational anomalies trigger a throw; each detail's actor is
        /// trimmed before the lookup.
        /// </summary>
        public AnomalyActors ThrowForActors { get; set; } = new AnomalyActors();
        public bool NotFoundOnNull { get; set; }
        public bool ThrowOnFault { get; set; }
        public bool FaultOnInner { get; set; }
        public bool ThrowTaskExceptions { get; set; }
        public virtual bool BeforeTaskExecution<TResponse, TAnomaly>(object behavior, out TResponse response)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            response = default(TResponse);
            return false;
        }
        public virtual bool AfterTaskExecution<TResponse, TAnomaly>(object behavior, TResponse response, out TResponse changeTo)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            // A null result is always claimed: it becomes a NotFound anomaly when NotFoundOnNull
            // is set, otherwise it stays null. Either way, later handlers never see it.
            if (response == null)
            {
                changeTo = NotFoundOnNull
                    ? Responses.NotFound<TAnomaly>()
                    : response;
                return true;
            }
            // With ThrowOnFault set, an IFault result throws before its details are examined.
            if (ThrowOnFault && response is IFault)
                throw AnomalyException.Create(response as IAnomalyContainer);
            IAnomalyDetailCollection anomalies;
            if ((response as IAnomalyContainer) is IAnomalyContainer container
            && (anomalies = container.GetAnomalyDetails(false)) != null)
            {
                // A null ThrowForActors is replaced by an empty set, so Contains can be called
                // safely below.
                var throwActors = ThrowForActors ?? new AnomalyActors();
                if (ShouldThrow(anomalies, ThrowOnFault, throwActors, FaultOnInner))
                    throw AnomalyException.Create(response as IAnomalyContainer);
            }
            changeTo = default(TResponse);
            return false;
        }
        /// <summary>
        /// Skips null and informational details. With throwOnFault set, the first remaining detail
        /// triggers a throw. Otherwise a detail triggers one when its trimmed actor is listed or,
        /// with faultInner, when its inner anomalies would by the same rules. Example:
        /// [informational detail, detail with actor " client "] and an actor set containing
        /// "client": the first is skipped, the second matches after Trim, giving true.
        /// </summary>
        private bool ShouldThrow(IAnomalyDetailCollection anomalies, bool throwOnFault, AnomalyActors throwActors, bool faultInner)
        {
            if (anomalies == null)
                return false;
            foreach (var detail in anomalies)
            {
                if (detail == null)
                    continue;
                // A null IsInformational counts as not informational, so that detail is still
                // checked.
                if (detail.IsInformational ?? false)
                    continue;
                if (throwOnFault
                || detail.Actor != null && throwActors.Contains(detail.Actor.Trim())
                || faultInner && ShouldThrow(detail.InnerAnomalies, throwOnFault, throwActors, faultInner))
                    return true;
            }
            return false;
        }
        public virtual bool OnTaskException<TResponse, TAnomaly>(object behavior, Exception thrown, out TResponse response)
            where TAnomaly : TResponse, IAnomalyContainer, new()
        {
            // When set, the task's exception is rethrown to the caller instead of being mapped.
            if (ThrowTaskExceptions)
            {
                // Rethrows with the original stack trace preserved; the two assignments after it
                // never run and exist only because C# requires the out parameter to be set.
                ExceptionDispatchInfo.Capture(thrown).Throw();
                response = default(TResponse);
                return true;
            }
            // The mapped response is set but false is returned, so ServiceClient discards it and
            // the next handler or the final UnhandledException fallback decides.
            response = Responses.UnhandledException<TAnomaly>(thrown);
            return false;
        }
    }

    /// <summary>
    /// Adds TDefault, a TService with a parameterless constructor, and resolves the behavior
    /// through DiscoverAsync&lt;TDefault&gt;.
    /// </summary>
    public class ServiceClient<TService, TDefault>
        : ServiceClient<TService>
        where TService : class
        where TDefault : TService, new()
    {
        /// <summary>
        /// The base constructor builds its own discovery delegate, which is replaced below before
        /// Behavior can be invoked, so that delegate never runs.
        /// </summary>
        public ServiceClient(string service = null, string version = null)
        : base(default(string))
        {
            // Called here so it reports the code that constructed this subclass; the base
            // constructor's own lookup runs from inside this assembly.
            var caller = Assembly.GetCallingAssembly();
            var discovery = new ServiceDiscovery<TService>(caller, service, version);
            Behavior = discovery.DiscoverAsync<TDefault>;
        }
        public ServiceClient(ServiceDiscovery<TService> discovery)
        : base(default(string))
        {
            // Replaces the delegate that the string-based base constructor stored, so the given
            // discovery is used with TDefault.
            Behavior = discovery.DiscoverAsync<TDefault>;
        }
        public static implicit operator ServiceClient<TService, TDefault>(string right)
            => new ServiceClient<TService, TDefault>(right);
        public static implicit operator ServiceClient<TService, TDefault>(ServiceDiscovery<TService> right)
            => new ServiceClient<TService, TDefault>(right);
    }
}
