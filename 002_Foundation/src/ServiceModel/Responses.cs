/*
 * Static helpers that inspect and build anomaly-carrying responses through IAnomalyContainer and
 * its detail collection. The query methods read GetAnomalyDetails(false) and fall back on a fixed
 * answer when the container or its collection is null. Create instantiates any container type with
 * a parameterless constructor and appends details through AnomalyHelpers, and Copy moves one
 * container's details into a new one. Each shortcut builds one detail of a single kind through the
 * matching AnomalyHelpers call and wraps it with Create.
 */
using System;
using System.Collections.Generic;
namespace Foundation.ServiceModel
{
    public static class Responses
    {
        #region Queries
        /// <summary>
        /// True only for a container whose detail collection has at least one entry. A null
        /// collection gives the lifted comparison 1 &lt;= null, which is false. Example: 2 details
        /// gives 1 &lt;= 2, true; 0 details gives false.
        /// </summary>
        public static bool IsAnomaly(object review)
            => (review is IAnomalyContainer container) &&
               1 <= container.GetAnomalyDetails(false)?.Count;
        /// <summary>
        /// An IFault is a fault outright; a container is one only when its details are not
        /// repairable. Because IsRepairable answers true for a null collection, a container without
        /// details is not a fault, and any object that is neither IFault nor a container never is.
        /// </summary>
        public static bool IsFault(object review, bool includeInner = false)
            => (review is IFault)
            || (review is IAnomalyContainer container) && !IsRepairable(container, includeInner);
        /// <summary>
        /// Returns the collection's own verdict, or true when the container or its collection is
        /// null, so missing details read as informational.
        /// </summary>
        public static bool IsInformational(IAnomalyContainer review, bool includeInner = false)
            => review?.GetAnomalyDetails(false)?.IsInformational(includeInner)
            ?? true;
        /// <summary>
        /// Returns true when there is nothing to inspect, matching IsInformational; IsFault depends
        /// on this default.
        /// </summary>
        public static bool IsRepairable(IAnomalyContainer review, bool includeInner = false)
            => review?.GetAnomalyDetails(false)?.IsRepairable(includeInner)
            ?? true;
        /// <summary>
        /// Falls back to false when there is nothing to search, so a null container never matches
        /// any code.
        /// </summary>
        public static bool ContainsCode(IAnomalyContainer review, string code, bool includeInner = false)
            => review?.GetAnomalyDetails(false)?.ContainsCode(code, includeInner)
            ?? false;
        /// <summary>
        /// Delegates entirely to AnomalyException.Create with the given response.
        /// </summary>
        public static Exception BuildException(IAnomalyContainer response)
            => AnomalyException.Create(response);
        #endregion Queries
        #region Create
        /// <summary>
        /// The array is cast to IEnumerable so the call binds to the overload below; without the
        /// cast it would bind back to this params overload and recurse.
        /// </summary>
        public static T Create<T>(params IAnomalyDetail[] detail)
            where T : IAnomalyContainer, new()
            => Create<T>((IEnumerable<IAnomalyDetail>)detail);
        public static T Create<T>(IEnumerable<IAnomalyDetail> raised)
            where T : IAnomalyContainer, new()
            {
                // A fresh T comes from its parameterless constructor, so each call returns a new
                // container.
                var result = new T();
                // Appending goes through AnomalyHelpers.Append; how null or empty input is handled
                // is decided there.
                AnomalyHelpers.Append(result, raised);
                return result;
            }
        /// <summary>
        /// When source implements IAnomalyContainer, its details are read with
        /// GetAnomalyDetails(false) and handed to Create. Any other source, including null, yields
        /// a NotFound&lt;T&gt; response instead of an empty one.
        /// </summary>
        public static T Copy<T>(object source)
            where T : IAnomalyContainer, new()
            => (source as IAnomalyContainer) is IAnomalyContainer src
                ? Create<T>(src.GetAnomalyDetails(false))
                : NotFound<T>();
        #endregion Create
        #region Shortcuts
        /// <summary>
        /// Every shortcut follows this shape: omitted informational and repairable flags are passed
        /// on as null, and the single detail that AnomalyHelpers returns is wrapped by Create.
        /// </summary>
        public static T InvalidRequest<T>(string message = null, string path = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                // The third builder argument is passed as null; this shortcut offers no parameter
                // for it.
                var detail = AnomalyHelpers.InvalidRequest(message, path, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T NotFound<T>(string message = null, string path = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                // Here message and path go straight through with no extra slot, unlike
                // InvalidRequest.
                var detail = AnomalyHelpers.NotFound(message, path, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T AuthenticationRequired<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                // Authentication and access shortcuts take no path; the slot after the message is
                // passed as null.
                var detail = AnomalyHelpers.AuthenticationRequired(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T AccessDenied<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.AccessDenied(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T Conflict<T>(string message = null, string path = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.Conflict(message, path, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T Gone<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                // Gone and TooLarge pass only the message and flags; their builders take no path
                // or extra slot.
                var detail = AnomalyHelpers.Gone(message, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T TooLarge<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.TooLarge(message, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T UnhandledException<T>(Exception ex = null, string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                // The exception may be null; the two builder arguments after the message are
                // passed as null.
                var detail = AnomalyHelpers.UnhandledException(ex, message, null, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T NotImplemented<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.NotImplemented(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T Unavailable<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.Unavailable(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T Maintenance<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.Maintenance(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T NotSupported<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.NotSupported(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        public static T Timeout<T>(string message = null, bool? informational = default, bool? repairable = default, IEnumerable<IAnomalyDetail> inner = null)
            where T : IAnomalyContainer, new()
            {
                var detail = AnomalyHelpers.Timeout(message, null, informational, repairable, inner);
                return Create<T>(detail);
            }
        #endregion Shortcuts
    }
}
