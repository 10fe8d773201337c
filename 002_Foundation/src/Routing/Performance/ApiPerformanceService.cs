/*
 * Serves read-only health data for registered controllers and their behaviors through
 * Environment.Routes. A service is resolved by controller Id and an operation by behavior Id, both
 * trimmed and compared ignoring case, with the first match winning. Profiles come from each
 * object's health monitor, either as a Rollup or as samples from Previous with a rate that
 * defaults to Seconds. Each profile is then stamped with that object's Id and Name. Objects
 * without IHaveHealthMonitor, or whose monitor or result is null, are left out of lists and
 * produce NotFound for single lookups. One further endpoint returns a failure by chance.
 */
using System;
using Foundation.Diagnostics;
using Foundation.ServiceModel;

namespace Foundation.Routing.Performance
{
    [Api("api/performance")]
    public class ApiPerformanceService : IApiPerformanceService
    {
        public ApiPerformanceService(
            IRouteEnvironment environment)
        {
            // Every endpoint reaches the routes through this environment, so it must not be null.
            this.Environment = environment;
        }

        public IRouteEnvironment Environment { get; private set; }

        [ApiRead]
        public IHealthProfileCollection ListServices()
        {
            var controllers = this.Environment.Routes.ListControllers();

            HealthProfileCollection collection;
            // When the sequence exposes a count, it only presizes the collection. Fewer items may
            // be added, because null profiles are skipped.
            if (controllers is System.Collections.Generic.ICollection<IRouteController> cs)
            {
                collection = new HealthProfileCollection(cs.Count);
            }
            else
            {
                collection = new HealthProfileCollection();
            }

            foreach (IRouteController controller in controllers)
            {
                // The controller is passed as object, and only those that implement
                // IHaveHealthMonitor yield a profile.
                var profile = this.BuildPerformanceRollup(controller.Id, controller.Name, controller);

                if (profile != null)
                {
                    collection.Add(profile);
                }
            }

            return collection;
        }

        [ApiRead("samples")]
        public IHealthProfileCollection ListServicesWithSamples(ProfileSampleRate? rate = null, DateTime? since = null)
        {
            var controllers = this.Environment.Routes.ListControllers();

            HealthProfileCollection collection;
            if (controllers is System.Collections.Generic.ICollection<IRouteController> cs)
            {
                collection = new HealthProfileCollection(cs.Count);
            }
            else
            {
                collection = new HealthProfileCollection();
            }

            foreach (IRouteController controller in controllers)
            {
                // The rate and since values are passed through unchanged: a null rate becomes
                // Seconds inside BuildPerformanceSamples, and since may stay null.
                var profile = this.BuildPerformanceSamples(controller.Id, controller.Name, controller, rate, since);

                if (profile != null)
                {
                    collection.Add(profile);
                }
            }

            return collection;
        }

        [ApiRead]
        public IHealthProfile GetService(string service)
        {
            IRouteController controller = this.GetController(service);

            if (controller == null)
            {
                // A blank or unmatched service name becomes a NotFound result rather than a null
                // return.
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            var profile = this.BuildPerformanceRollup(controller.Id, controller.Name, controller);

            // A controller that exists but has no monitor or no data also gives NotFound, the same
            // answer as an unknown service.
            if (profile == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            return profile;
        }

        [ApiRead("samples")]
        public IHealthProfile GetServiceWithSamples(string service, ProfileSampleRate? rate = null, DateTime? since = null)
        {
            IRouteController controller = this.GetController(service);

            if (controller == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            var profile = this.BuildPerformanceSamples(controller.Id, controller.Name, controller, rate, since);

            if (profile == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            return profile;
        }

        [ApiRead("operations")]
        public ISystemProfile GetServiceOperations(string service)
        {
            IRouteController controller = this.GetController(service);

            if (controller == null)
            {
                return Responses.NotFound<SystemProfileAnomaly>();
            }

            // If the route controller has no Name, the name of controller.Controller is used
            // instead.
            var profile = new SystemProfile()
            {
                Id = controller.Id,
                Name = controller.Name ?? controller.Controller.Name
            };

            // "Controller healthprofile"
            profile.General = this.BuildPerformanceRollup(controller.Id, controller.Name, controller);
            // General may be null here when the controller has no monitor. Unlike GetService, that
            // does not turn into NotFound; Operations is still filled.
            HealthProfileCollection collection = new HealthProfileCollection(controller.Behaviors.Count);
            profile.Operations = collection;

            // Behaviors without a monitor or data are left out, so Operations may be empty.
            foreach (IRouteBehavior behavior in controller.Behaviors)
            {
                var entry = this.BuildPerformanceRollup(behavior.Id, behavior.Name, behavior);

                if (entry != null)
                {
                    collection.Add(entry);
                }
            }

            return profile;
        }


        [ApiRead("operations/samples")]
        public ISystemProfile GetServiceOperationsWithSamples(string service, ProfileSampleRate? rate = null, DateTime? since = null)
        {
            IRouteController controller = this.GetController(service);

            if (controller == null)
            {
                return Responses.NotFound<SystemProfileAnomaly>();
            }

            // Only Id is set on the system profile here; names appear on General and on each
            // Operations entry.
            var profile = new SystemProfile()
            {
                Id = controller.Id,
            };

            // "Controller healthprofile"
            profile.General = this.BuildPerformanceSamples(controller.Id, controller.Name, controller, rate, since);
            HealthProfileCollection collection = new HealthProfileCollection(controller.Behaviors.Count);
            profile.Operations = collection;

            foreach (IRouteBehavior behavior in controller.Behaviors)
            {
                var entry = this.BuildPerformanceSamples(behavior.Id, behavior.Name, behavior, rate, since);

                if (entry != null)
                {
                    collection.Add(entry);
                }
            }

            return profile;
        }

        [ApiRead("operation")]
        public IHealthProfile GetOperation(string service, string operation)
        {
            // GetBehavior returns null for an unknown service, a blank operation or an unmatched
            // operation, and all three map to the same NotFound.
            IRouteBehavior behavior = this.GetBehavior(service, operation);

            if (behavior == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            var profile = this.BuildPerformanceRollup(behavior.Id, behavior.Name, behavior);

            if (profile == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            return profile;
        }

        [ApiRead("operation/samples")]
        public IHealthProfile GetOperationWithSamples(string service, string operation, ProfileSampleRate? rate = null, DateTime? since = null)
        {
            IRouteBehavior behavior = this.GetBehavior(service, operation);

            if (behavior == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            var profile = this.BuildPerformanceSamples(behavior.Id, behavior.Name, behavior, rate, since);

            if (profile == null)
            {
                return Responses.NotFound<HealthProfileAnomaly>();
            }

            return profile;
        }

        [ApiRead("random_failure")]
        public IHealthProfile GenerateRandomFailure(decimal? rate = null)
        {
            int roll = Dice.Roll(0, 100);
            // The rate is scaled to a whole-number threshold and truncated by the cast. The
            // default 0.05 gives 5, 0.2 gives 20 and 0.057 gives 5.
            int ratio = (int)((rate ?? 0.05m) * 100);

            // A roll above the threshold succeeds. With the default threshold of 5, rolls of 5 or
            // less fail. A rate of 0 gives 0, so only a roll of 0 can fail.
            if (roll > ratio)
            {
                // Success returns an empty HealthProfile with no Id or Name.
                return new HealthProfile();
            }

            return Responses.UnhandledException<HealthProfileAnomaly>();
        }

        private IRouteController GetController(string service)
        {
            // A null or whitespace name returns null without scanning.
            if (string.IsNullOrWhiteSpace(service))
            {
                return null;
            }

            service = service.Trim();

            // Each lookup scans the controller list again and compares only Id, not Name; with
            // duplicate Ids the earliest in list order wins.
            foreach (IRouteController controller in this.Environment.Routes.ListControllers())
            {
                if (string.Equals(service, controller.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return controller;
                }
            }

            return null;
        }

        private IRouteBehavior GetBehavior(string service, string operation)
        {
            IRouteController controller = this.GetController(service);

            // The operation is checked after the controller lookup, so a valid service with a
            // blank operation still gives null.
            if (controller == null || string.IsNullOrWhiteSpace(operation))
            {
                return null;
            }

            operation = operation.Trim();

            foreach (IRouteBehavior behavior in controller.Behaviors)
            {
                if (string.Equals(operation, behavior.Id, StringComparison.OrdinalIgnoreCase))
                {
                    return behavior;
                }
            }

            return null;
        }

        private HealthProfile BuildPerformanceRollup(string id, string name, object controller)
        {
            // The parameter is typed as object, so controllers and behaviors share this path;
            // anything that is not monitored yields null.
            if (!(controller is IHaveHealthMonitor monitored))
            {
                return null;
            }

            IHealthMonitor monitor = monitored.GetHealthMonitor();

            // A null monitor or a null rollup leaves profile null. Otherwise Id and Name are set
            // on the returned profile, replacing any the monitor supplied.
            HealthProfile profile = monitor?.Rollup();

            if (profile != null)
            {
                profile.Id = id;
                profile.Name = name;
            }

            return profile;
        }

        private HealthProfile BuildPerformanceSamples(string id, string name, object controller, ProfileSampleRate? rate, DateTime? since)
        {
            if (!(controller is IHaveHealthMonitor monitored))
            {
                return null;
            }

            IHealthMonitor monitor = monitored.GetHealthMonitor();

            // A null rate falls back to Seconds, and since is passed through as given, null
            // included.
            HealthProfile profile = monitor?.Previous(rate ?? ProfileSampleRate.Seconds, since);

            if (profile != null)
            {
                profile.Id = id;
                profile.Name = name;
            }

            return profile;
        }
    }
}
