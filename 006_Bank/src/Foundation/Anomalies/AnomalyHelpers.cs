using System;
using System.Collections.Generic;

namespace Foundation.Anomalies {
    /// <summary>
    /// Factories for details with standard codes. Client-side codes get the client actor,
    /// service-side codes the service actor. Only a null message falls back to the default text; an
    /// empty string is kept as given.
    /// </summary>
    public static class AnomalyHelpers {
        /// <summary>
        /// Appends the raised anomalies to a destination object which implements
        /// IAnomalyContainer.
        /// </summary>
        /// <param name="destination">The destination to append to.</param>
        /// <param name="raised">The anomalies to append</param>
        public static void Append(this IAnomalyContainer destination, IEnumerable<IAnomalyDetail> raised) {
            // A null set is a no-op, and the destination's collection is not created in that case.
            if (raised == null) {
                return;
            }
            // The destination's collection is created on demand, so the first append always has
            // somewhere to go.
            var container = destination.GetAnomalyDetails(true);
            if (destination == null) {
                throw new ArgumentNullException("Anomaly collection on the response cannot be null");
            }
            // When the destination is itself a list of details, the entries are added to it in one
            // call. Otherwise they are added one by one to the container's collection.
            var list = destination as List<IAnomalyDetail>;
            if (list != null) {
                list.AddRange(raised);
                return;
            }
            foreach (var entry in raised) {
                container.Add(entry);
            }
        }

        /// <summary>
        /// Prepares a set of inner anomalies by ensuring they are a collection or converting the values
        /// into an inner collection
        /// </summary>
        public static IAnomalyDetailCollection PrepareInnerAnomalies(IEnumerable<IAnomalyDetail> inner) {
            // An existing collection is returned as is and stays shared with the caller. Any other
            // sequence is copied into a new collection, and null stays null.
            if (inner is IAnomalyDetailCollection collection) {
                return collection;
            }
            if (inner != null) {
                return new AnomalyDetailCollection(inner);
            }
            return null;
        }

        /// <summary>
        /// Builds an invalid_request anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="code">Allows overriding the code (optional, defaults to invalid_request)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (recommended, defaults to true)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail InvalidRequest(
          string message = null,
          string path = null,
          string code = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // A blank or whitespace code falls back to invalid_request. The defaults are
            // informational false and repairable true, which translate to Warning.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = string.IsNullOrWhiteSpace(code) ? AnomalyCodes.InvalidRequest : code,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? "Invalid parameters provided within the request.",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a required anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (recommended, defaults to true)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Required(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // The required code cannot be overridden. It defaults to repairable, so it translates
            // to Warning.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Required,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? "Required information was not found.",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a not_found anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (recommended, defaults to true)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail NotFound(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Attributed to the client and repairable by default, which translates to Warning.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.NotFound,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? "The resource was not found",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a authentication_required anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (recommended, defaults to true)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail AuthenticationRequired(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Attributed to the client and repairable by default, which translates to Warning.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.AuthenticationRequired,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? "Must be authenticated before attempting this action",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a access_denied anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail AccessDenied(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Not repairable by default, so it translates to Error unless repairable is passed
            // as true.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.AccessDenied,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "Access was denied to the requested action",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a conflict anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Conflict(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Conflict,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The request could not be processed because of conflict in the request",
                Path = path,
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a gone anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Gone(
          string message = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Takes no path. It is not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.Gone,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested resource is no longer available and will not be available again",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a too_large anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (recommended, defaults to true)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail TooLarge(
          string message = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Takes no path. It is repairable by default, which translates to Warning.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Client,
                Code = AnomalyCodes.TooLarge,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(true),
                Description = message ?? "The provided request exceeded the maximum size permitted",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds an unhandled_exception anomaly
        /// </summary>
        /// <param name="ex">The exception that was caught</param>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="code">Allows overriding the code (optional, defaults to unhandled_exception)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail UnhandledException(
          Exception ex = null,
          string message = null,
          string path = null,
          string code = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Attributed to the service. A blank code falls back to unhandled_exception. Not
            // repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = string.IsNullOrWhiteSpace(code) ? AnomalyCodes.UnhandledException : code,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "An unhandled exception has occurred",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a not_implemented anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail NotImplemented(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Service actor, not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.NotImplemented,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested operation has not been implemented.",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a unavailable anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Unavailable(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Service actor, not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Unavailable,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested operation is currently unavailable.",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a maintenance anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Maintenance(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Service actor, not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Maintenance,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested operation is currently in maintenance.",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a not_supported anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail NotSupported(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Service actor, not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.NotSupported,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested operation is not supported.",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }

        /// <summary>
        /// Builds a timeout anomaly
        /// </summary>
        /// <param name="message">The message (optional, a default message is provided)</param>
        /// <param name="path">The path within the request model raising the issue (optional)</param>
        /// <param name="informational">When true the issue is informational (not recommended, defaults to false)</param>
        /// <param name="repairable">When true the issue is recoverable (defaults to false)</param>
        /// <param name="inner">Inner anomaly details (optional)</param>
        public static IAnomalyDetail Timeout(
          string message = null,
          string path = null,
          bool? informational = null,
          bool? repairable = null,
          IEnumerable<IAnomalyDetail> inner = null) {
            // Service actor, not repairable by default, which translates to Error.
            return new AnomalyDetail() {
                Actor = AnomalyActors.Service,
                Code = AnomalyCodes.Timeout,
                Path = path,
                IsInformational = informational.GetValueOrDefault(false),
                IsRepairable = repairable.GetValueOrDefault(false),
                Description = message ?? "The requested operation has timed out.",
                InnerAnomalies = PrepareInnerAnomalies(inner)
            };
        }
    }
}
