/*
 * Describes one routable handler method and runs it. ExecuteAsync counts a request and takes the
 * context's controller instance or asks the controller for one, with none for static methods. It
 * then builds arguments from Parameters, invokes the method by reflection and unwraps any returned
 * Task. Finalize records the outcome and elapsed time in the same health monitor, then hands the
 * context to the controller.
 */
using Foundation.ServiceModel;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Foundation.Routing
{
	public class RouteBehavior : IRouteBehavior, Diagnostics.IHaveHealthMonitor
	{
		private readonly Diagnostics.HealthMonitor _monitor = new Diagnostics.HealthMonitor();
		private string _id;
		private string _name;

		protected internal RouteBehavior()
		{

		}

		/// <summary>
		/// Blank ids and names are stored as null, so Id and Name fall back to the method name.
		/// </summary>
		public virtual string Id
		{
			get => _id ?? Method.Name;
			protected internal set
			{
				_id = string.IsNullOrWhiteSpace(value) ? null : value;
			}
		}

		public string Name
		{
			get => _name ?? Method.Name;
			protected internal set
			{
				_name = string.IsNullOrWhiteSpace(value) ? null : value;
			}
		}

		public IRouteBehaviorUriCollection Hosts { get; protected internal set; }

		public bool? IsProxy { get; protected internal set; }

		public IRouteController Controller { get; protected internal set; }

		public MethodInfo Method { get; protected internal set; }

		public Foundation.Serialization.ITypeMap ReturnTypeMap { get; protected internal set; }

		public IRouteEntryConditionCollection EntryCondtions { get; protected internal set; }

		public IRouteParameterCollection Parameters { get; protected internal set; }

		public IRouteAttributes Attributes { get; protected internal set; }

		public Foundation.Discovery.IDependencySource Dependencies { get; protected internal set; }

		public Events.IRouteEvents Events { get; protected internal set; }

		public virtual object GetControllerInstance(IRouteProcessorContext context)
		{
			return Controller.GetControllerInstance(context);
		}

		public virtual async Task<object> ExecuteAsync(IRouteProcessorContext context)
		{
			_monitor.LogRequest();
			var controller = Method.IsStatic ? null : context.ControllerInstance ?? GetControllerInstance(context);
			var args = BuildArguments(context, controller);

			var result = Method.Invoke(controller, args);
			// Awaited handlers: the result is the Task's Result when the task type has one generic
			// argument and the method is not declared to return plain Task, else null.
			if (result is Task awaitable)
			{
				await awaitable.ConfigureAwait(false);
				// Task subclasses with several type arguments are walked up to the one-argument
				// Task<T> base, whose Result is then read through reflection on the closed Task<T>
				// type.
				var type = awaitable.GetType();
				while (type.IsGenericType && type.GenericTypeArguments.Length > 1)
					type = type.BaseType;

				if (Method.ReturnType != typeof(Task) && type.IsGenericType && type.GenericTypeArguments.Length == 1)
				{
					var t = typeof(Task<>).MakeGenericType(type.GenericTypeArguments[0]);
					var p = t.GetProperty("Result");
					result = p.GetValue(awaitable);
				}
				else
					result = null;
			}

			return result;
		}

		/// <summary>
		/// Arguments follow the order of Parameters, which Invoke matches position by position to
		/// the method's parameters.
		/// </summary>
		protected virtual object[] BuildArguments(IRouteProcessorContext context, object controller)
		{
			if (Parameters.Count == 0)
			{
				return new object[0];
			}

			var result = new object[Parameters.Count];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Parameters[i].GetValue(context);
			}

			return result;
		}

		public void Finalize(IRouteProcessorContext context)
		{
			// An anomaly response counts as a failure only if Responses.IsRepairable rejects it,
			// while a faulted context always counts as one.
			var isFaulted = context.IsFaulted
				|| context.Response?.Content is IAnomalyContainer ac && !Responses.IsRepairable(ac);
			_monitor.LogOutcome(!isFaulted, context.Elapsed);
			Controller.Finalize(context);
		}

		public Diagnostics.HealthMonitor GetHealthMonitor()
		{
			return _monitor;
		}
	}
}
