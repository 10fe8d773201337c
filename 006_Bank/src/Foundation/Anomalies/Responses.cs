using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Anomalies {

	/// <summary>
	/// Static helpers that read anomaly details from response objects and build responses that
	/// carry a single anomaly. Every factory hands its details to Create, so the response type only
	/// needs a parameterless constructor and Append.
	/// </summary>
	public static class Responses {

		/// <summary>
		/// Indicates if the review contains anomalies
		/// </summary>
		public static bool IsAnomaly(object review) {

			// Objects that are not anomaly containers count as having no anomalies, so this
			// returns false for them rather than throwing.
			var dtc = review as IAnomalyContainer;
			// A null container or a null detail list lifts the comparison to null, and null > 0 is
			// false, so a missing list never reads as an anomaly.
			return dtc?.GetAnomalyDetails()?.Count > 0;
		}

		/// <summary>
		/// Indicates if the review is a fault or contains anomalies that are not repairable
		/// </summary>
		public static bool IsFault(object review, bool includeInner = false) {

			// An IFault is always a fault. A container is a fault only when its details are not
			// all repairable. Any other object, null included, is never a fault.
			return
				review is IFault ||
				(
					review is IAnomalyContainer dtc &&
					!IsRepairable(dtc, includeInner)
				);
		}

		/// <summary>
		/// Indicates if any anomaly is informational, contains code="*.informational", severity="*.informational"
		/// </summary>
		public static bool IsInformational(IAnomalyContainer review, bool includeInner = false) {

			// A null container or a null detail list yields true here, so a response with no
			// details reads as informational.
			return review?.GetAnomalyDetails()?.IsInformational(includeInner) ?? true;
		}

		/// <summary>
		/// Indicates if all anomalies are repairable, contains code="*.repair", severity="*.repair"
		/// </summary>
		public static bool IsRepairable(IAnomalyContainer review, bool includeInner = false) {

			// With no container or no details this yields true. That is why IsFault treats a
			// container without details as not a fault.
			return review?.GetAnomalyDetails()?.IsRepairable(includeInner) ?? true;
		}

		/// <summary>
		/// Indicates if any anomaly contains the specified code
		/// </summary>
		public static bool ContainsCode(IAnomalyContainer review, string code, bool includeInner = false) {

			// Unlike the two checks above, a missing container or detail list yields false,
			// because there is no code to match.
			return review?.GetAnomalyDetails()?.ContainsCode(code, includeInner) ?? false;
		}

		/// <summary>
		/// Converts the Ack or AnomalyContainer into an exception
		/// </summary>
		public static Exception BuildException(IAnomalyContainer response) {

			// The exception is only returned, never thrown. The caller decides whether to throw
			// it.
			return AnomalyException.Create(response);
		}

		/// <summary>
		/// Creates a new response from the specified details
		/// </summary>
		public static T Create<T>(params IAnomalyDetail[] detail) where T : IAnomalyContainer, new() {

			// The cast sends the array to the IEnumerable overload. Without it, overload
			// resolution would pick this params method again and recurse.
			return Create<T>((IEnumerable<IAnomalyDetail>) detail);
		}

		public static T Create<T>(IEnumerable<IAnomalyDetail> raised) where T : IAnomalyContainer, new() {

			// The response always starts empty, so its only anomalies are the ones appended here.
			T to = new T();

			to.Append(raised);

			return to;
		}

		/// <summary>
		/// Copies only the anomaly details, not the other members. A source that is not a container
		/// becomes a NotFound response of the target type.
		/// </summary>
		public static T Copy<T>(object source) where T : IAnomalyContainer, new() {

			if (source is IAnomalyContainer dtc) {

				return Create<T>(dtc.GetAnomalyDetails());
			}

			return NotFound<T>();
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T InvalidRequest<T>(
			string message = null,
			string path = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.InvalidRequest(
				message,
				path,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T NotFound<T>(
			string message = null,
			string path = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.NotFound(
				message,
				path,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T AuthenticationRequired<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.AuthenticationRequired(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T AccessDenied<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.AccessDenied(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T Conflict<T>(
			string message = null,
			string path = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.Conflict(
				message,
				path,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T Gone<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.Gone(
				message,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T TooLarge<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.TooLarge(
				message,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T UnhandledException<T>(
			Exception ex = null,
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.UnhandledException(
				ex,
				message,
				null,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T NotImplemented<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.NotImplemented(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T Unavailable<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.Unavailable(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T Maintenance<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.Maintenance(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T NotSupported<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.NotSupported(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

		/// <summary>
		/// Creates a response containing an anomaly detail for the specified conditions
		/// </summary>
		public static T Timeout<T>(
			string message = null,
			bool? informational = null,
			bool? repairable = null,
			IEnumerable<IAnomalyDetail> inner = null)
			where T : IAnomalyContainer, new() {

			var details = AnomalyHelpers.Timeout(
				message,
				null,
				informational,
				repairable,
				inner);

			return Create<T>(details);
		}

	}

	/// <summary>
	/// Indicates whether an operation was successful or contains anomalies
	/// </summary>
	public class Try<TResult> {

		// PROPERTIES

		/// <summary>
		/// Constructs a Failed Operation
		/// </summary>
		public static Try<TResult> Failed { get { return new Try<TResult>(false, default(TResult)); } }

		// CONSTRUCTION

		public Try() { }

		/// <summary>
		/// A value-only construction always means success, even when the value is null or default.
		/// </summary>
		public Try(TResult result) {

			Success = true;
			Result = result;
		}

		public Try(bool success, TResult result = default(TResult)) {

			Success = success;
			Result = result;
		}

		/// <summary>
		/// Always a failure, even when the given anomaly is null. That null is still added to the
		/// collection.
		/// </summary>
		public Try(IAnomalyDetail anomaly) {

			Success = false;
			Messages = new AnomalyDetailCollection { anomaly };
		}

		public Try(IEnumerable<IAnomalyDetail> anomalies) {

			// An existing detail collection is kept by reference, so later changes to it show
			// through Messages.
			if (anomalies is IAnomalyDetailCollection adc) {

				Messages = adc;
			}
			else if (anomalies != null) {

				Messages = new AnomalyDetailCollection(anomalies);
			}

			// Success follows from having no messages. A null or empty sequence gives a successful
			// Try with a default Result.
			Success = Messages == null || Messages.Count == 0;
		}

		// PROPERTIES

		public bool Success { get; set; }
		public TResult Result { get; set; }
		public IAnomalyDetailCollection Messages { get; set; }

		// METHODS

		public bool To(out TResult result) {
			// Result is assigned even on failure, so callers must check the return value before
			// trusting it.
			result = Result;
			return Success;
		}

		// IMPLICITS

		public static implicit operator Try<TResult>(TResult right) {
			return new Try<TResult>(right);
		}

		public static implicit operator bool(Try<TResult> right) {
			// A null Try converts to false rather than throwing.
			return right == null ? false : right.Success;
		}

		public static implicit operator TResult(Try<TResult> right) {
			// A null Try converts to default(TResult). A failed Try yields whatever Result holds.
			return right == null ? default(TResult) : right.Result;
		}

	}

}
