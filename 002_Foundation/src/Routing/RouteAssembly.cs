/*
 * Registers routes for the controllers of one assembly: first each listed controller with its own
 * scope, then, when enabled, every remaining type in the assembly. Hosts come from the argument or
 * the registration and are combined with ControllerDefaults; if ConfigureHosts fails, nothing is
 * registered. Route discovery itself is left to AttributeRouteRegistration.Default.
 */
using System.Reflection;

namespace Foundation.Routing
{
	public class RouteAssembly
	{
		public Assembly ControllerAssembly { get; set; }

		public RouteControllerScope ControllerDefaults { get; set; } = new RouteControllerScope();

		public RouteTypeControllerCollection Controllers { get; set; } = new RouteTypeControllerCollection();

		public bool? IncludeUndefinedControllers { get; set; }

		public virtual void RegisterTo(IRouteRegistration registration)
		{
			RegisterTo(registration, null);
		}

		public virtual void RegisterTo(IRouteRegistration registration, RouteUriCollection hosts)
		{
			RouteControllerScope controllerScope;
			if (ControllerDefaults == null)
			{
				controllerScope = new RouteControllerScope()
				{
					Hosts = hosts ?? registration.Hosts
				};
			}
			else if (!ControllerDefaults.ConfigureHosts(hosts ?? registration.Hosts, out controllerScope))
				return;

			var registeredControllers = new System.Collections.Generic.HashSet<System.Type>();

			foreach (var controller in Controllers)
			{
				RegisterRoutes(registration, controller.ControllerType, controllerScope, controller);
				registeredControllers.Add(controller.ControllerType);
			}

			// When IncludeUndefinedControllers is unset, the assembly is scanned only if no
			// controllers are listed; true or false overrides that.
			var undefined = Controllers.Count == 0;
			if (!IncludeUndefinedControllers.GetValueOrDefault(undefined))
				return;

			foreach (var type in ControllerAssembly.GetTypes())
			{
				if (!registeredControllers.Contains(type))
				{
					RegisterRoutes(registration, type, controllerScope);
				}
			}
		}

		protected virtual void RegisterRoutes(IRouteRegistration registration, System.Type type, RouteControllerScope packageScope, RouteControllerScope localScope = null)
		{
			AttributeRouteRegistration.Default.RegisterRoutes(registration, type, packageScope, localScope);
		}

		/// <summary>
		/// A converted assembly or type gets default settings, so with no listed controllers every
		/// type in it is scanned.
		/// </summary>
		public static implicit operator RouteAssembly(Assembly right)
		{
			return new RouteAssembly()
			{
				ControllerAssembly = right
			};
		}

		public static implicit operator RouteAssembly(System.Type right)
		{
			return new RouteAssembly()
			{
				ControllerAssembly = right.Assembly
			};
		}
	}
}
