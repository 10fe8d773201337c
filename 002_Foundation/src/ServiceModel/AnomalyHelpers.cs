using System;
using System.Collections.Generic;
using System.IO;
using Foundation.Localization;
using Foundation.Serialization;

namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents helpers that assist in producing anomaly responses
    /// </summary>
    public static class AnomalyHelpers
    {
        #region Properties
        /// <summary>
        /// Global resource catalog that is used for anomaly messages.  Default lookup will always use
        /// the safe catalog to ensure a failure does not occur.
        /// </summary>
        public static string DefaultMessageCatalog { get; set; } = "response_codes";
        #endregion
        #region Methods

        /// <summary>
        /// Looks up a message resource for an anomaly using the default catalog.
        /// </summary>
        /// <param name="resource">Resource to find</param>
        /// <param name="defaultMessage">
        /// Default resource to use if one cannot be resolved
        /// </param>
        public static string GetMessage(string resource, string defaultMessage = null)
        {
            // The catalog is read on each call, so changing DefaultMessageCatalog affects later
            // lookups.
            return GetMessage(DefaultMessageCatalog, resource, defaultMessage);
        }
        /// <summary>
        /// Looks up a resource message using the ResourceCatalog.Default safe catalog.  In the event
        /// a language or resource is not found, the static default will automatically be used.
        /// </summary>
        /// <param name="catalog">Name of the catalog to grab</param>
        /// <param name="resource">Resource to be found</param>
        /// <param name="defaultMessage">Default value in place if the resource cannot be found</param>
        public static string GetMessage(string catalog, string resource, string defaultMessage = null)
        {
            // A missing catalog, resource or culture entry yields defaultMessage. When that is
            // null, the builders below apply their own hard-coded text.
            return ResourceCatalog.GetForCurrentCulture(ResourceCatalog.Default, catalog, resource, defaultMessage);
        }
        /// <summary>
        /// Appends one or more details to the received destination
        /// </summary>
        /// <param name="destination">Destination to append to</param>
        /// <param name="raised">One or more details that have been raised</param>
        public static void Append(IAnomalyContainer destination, IEnumerable<IAnomalyDetail> raised)
        {
            // A null raised sequence returns before the destination is touched.
            if (raised == null) return;
            // Asks for creation, so a container with no collection gains one here before anything
            // is added.
            IAnomalyDetailCollection anomalies = destination.GetAnomalyDetails(true);

            if (destination == null)
                throw new ArgumentNullException("Anomaly collection on the response cannot be null");

            List<IAnomalyDetail> list;

            // Add-range is used when the destination is itself a list of details.
            if ((list = destination as List<IAnomalyDetail>) != null)
            {
                list.AddRange(raised);
                return;
            }

            // Details are added one by one in sequence order. Null entries and duplicates are
            // kept.
            foreach (IAnomalyDetail alert in raised)
            {
                anomalies.Add(alert);
            }
        }

        /// <summary>
        /// Prepares inner anomalies that may or may not have been populated outside of an anomaly
        /// </summary>
        /// <param name="inner">Collection of anomalies to transform</param>
        public static IAnomalyDetailCollection PrepareInnerAnomalies(IEnumerable<IAnomalyDetail> inner)
        {
            IAnomalyDetailCollection result;

            // An existing IAnomalyDetailCollection is returned as the same instance, so the new
            // detail shares it with the caller.
            if ((result = inner as IAnomalyDetailCollection) != null) return result;

            if (inner != null)
            {
                // Any other sequence is copied once into a new collection. Its contents are
                // captured at this call.
                result = new AnomalyDetailCollection(inner);
            }

            // A null input gives null, so the detail has no inner anomalies.
            return result;
        }

        /// <summary>
        /// Creates an anomaly detail instance for an invalid request
        /// </summary> 
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="code">
        /// Custom code to use in the anomaly instance or AnomalyCodes.InvalidRequest
        /// if none is provided.
        /// </param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail InvalidRequest(string message = null, string path = null,
            string code = null, bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Client-side defaults: not informational and repairable, since the caller can correct
            // the request.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = string.IsNullOrWhiteSpace(code) ? AnomalyCodes.InvalidRequest : code,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? GetMessage(AnomalyCodes.InvalidRequest)
                   ?? "Invalid parameters provided within the request.",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Creates an anomaly detail instance for required information not being provided for 
        /// processing
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Required(string message = null, string path = null,
            bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // The code is fixed here, unlike InvalidRequest, which takes a custom code.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Required,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? GetMessage(AnomalyCodes.Required) ??
                    "Required information was not found.",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for a requested resource being not found
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail NotFound(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Not-found is treated as repairable by default: the client can ask for a different
            // resource.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.NotFound,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? GetMessage(AnomalyCodes.NotFound)
                    ?? "The resource was not found",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for an unauthenticated request
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail AuthenticationRequired(string message = null,
            string path = null, bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Repairable by default, since the client can authenticate and retry.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.AuthenticationRequired,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? GetMessage(AnomalyCodes.AuthenticationRequired)
                    ?? "Must be authenticated before attempting this action",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for an access denied scenario
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail AccessDenied(string message = null, string path = null,
            bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Not repairable by default: changing the request is not expected to grant access.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.AccessDenied,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.AccessDenied)
                    ?? "Access was denied to the requested action",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for a request that could not be processed due to a
        /// conflict.
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="path">Path to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Conflict(string message = null, string path = null,
            bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Not repairable by default, even though the actor is the client.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Conflict,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.Conflict)
                    ?? "The request could not be processed because of conflict in the request",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for a requested resource that has been removed
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Gone(string message = null,
            bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // No path parameter exists, so Path is always null on this detail. Not repairable by
            // default, because the resource will not return.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Gone,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.Gone)
                    ?? "The requested resource is no longer available and will not be available again",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Creates an anomaly detail instance for a request that is provided which is too large
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail TooLarge(string message = null,
            bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // No path parameter, so Path stays null. Repairable by default, since a smaller
            // request can succeed.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.TooLarge,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? GetMessage(AnomalyCodes.TooLarge) ??
                    "The provided request exceeded the maximum size permitted",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Creates an unhandled exception anomaly detail instance.
        /// </summary>
        /// <param name="ex">Exception that led to the anomaly</param>
        /// <param name="message">Message to override the anomaly with</param>
        /// <param name="path">Path to associate with the anomaly</param>
        /// <param name="code">Custom code to apply to the anomaly</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail UnhandledException(Exception ex = null, string message = null,
            string path = null,
            string code = null, bool? informational = null,
            bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // The exception is traced before the detail is built. It is neither stored on the
            // detail nor serialized, so its text never reaches the client through this detail.
            if (ex != null) Trace.TraceError(ex);

            // The service actor marks the fault as the service's own. Not repairable by default,
            // since the client cannot fix it.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = string.IsNullOrWhiteSpace(code) ? AnomalyCodes.UnhandledException : code,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.UnhandledException)
                    ?? "An unhandled exception has occurred",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for an operation that has not been implemented
        /// yet.
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail NotImplemented(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Service-side defaults: not informational and not repairable.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.NotImplemented,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.NotImplemented)
                    ?? "The requested operation has not been implemented.",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for when the service is unavailable
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Unavailable(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Not repairable by default. The same request may work once the service is back.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Unavailable,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.Unavailable)
                    ?? "The requested operation is currently unavailable.",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for when the service is undergoing maintenance.
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Maintenance(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Same defaults as Unavailable, with a separate code so clients can tell planned
            // maintenance apart.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Maintenance,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.Maintenance)
                    ?? "The requested operation is currently in maintenance.",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for when a requested operation has not
        /// been configured as supported.
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail NotSupported(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Not repairable by default, since the service does not support the operation
            // regardless of the request contents.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.NotSupported,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.NotSupported)
                    ?? "The requested operation is not supported.",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }
        /// <summary>
        /// Creates an anomaly detail instance for when the operation requested times out.
        /// </summary>
        /// <param name="message">Message to attach to the anomaly instance</param>
        /// <param name="informational">True to consider anomaly informational</param>
        /// <param name="repairable">True to recognize this anomaly repairable by client updates</param>
        /// <param name="inner">Any inner anomalies that occurred</param>
        public static IAnomalyDetail Timeout(string message = null, string path = null,
            bool? informational = null, bool? repairable = null,
            IEnumerable<IAnomalyDetail> inner = null)
        {
            // Reported with the service as actor and not repairable by default.
            return new AnomalyDetail()
            {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Timeout,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? GetMessage(AnomalyCodes.Timeout)
                    ?? "The requested operation has timed out.",
                InnerAnomalies = PrepareInnerAnomalies(inner),
            };
        }

        #endregion
    }
}
