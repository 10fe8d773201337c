using Enterprise.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Enterprise.ServiceModel
{
  /// <summary>
  /// Defines an interface that must be applied to any exception that may have a properly detailed anomaly
  /// explaining the circumstances of the violation along with sufficient details to attempt a clean fix
  /// </summary>
  public interface IAnomaly
  {
    /// <summary>
    /// Returns the structured anomaly details that the exception carries.
    /// </summary>
    IAnomalyDetail GetAnomalyDetail();
  }

  /// <summary>
  /// Specifies an interface that describes an exception, including its message, type, stack trace
  /// and the exception that caused it.
  /// </summary>
  public interface IExceptionDetail
  {
		/// <summary>
		/// Gets or sets the user-interpretable message that explains the reason for the exception.
		/// </summary>
		[DataMember]
		string Message { get; set; }

		/// <summary>
		/// An optional link to help text about the exception.
		/// </summary>
		[DataMember]
		string HelpLink { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="ExceptionDetail"/> that caused the current exception.
		/// </summary>
		[DataMember]
		ExceptionDetail InnerException { get; set; }

		/// <summary>
		/// TypeName and ExceptionMessage describe the original exception separately from the
		/// user-facing Message.
		/// </summary>
		[DataMember]
		string TypeName { get; set; }

		/// <summary>
		/// Kept apart from Message, so the raw text of the exception can differ from what the user
		/// is shown.
		/// </summary>
		[DataMember]
		string ExceptionMessage { get; set; }

		/// <summary>
		/// A stack trace stored as text, so it survives serialization.
		/// </summary>
		[DataMember]
		string StackTrace { get; set; }
  }

  /// <summary>
  /// Describes one anomaly. Sub-anomalies can nest further, so a detail can form a tree.
  /// </summary>
  public interface IAnomalyDetail
  {
    /// <summary>
    /// Gets or sets the assigned code representing the anomaly
    /// </summary>
    string Code { get; set; }

    /// <summary>
    /// Gets or sets the description of the code category which describes this anomaly
    /// </summary>
    string Category { get; set; }

    /// <summary>
    /// Gets or sets a human-readable description of the anomaly that was detected
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets or sets a code that is comprised of string tokens in order to describe 
    /// the actor (or service) that caused the anomaly to occur
    /// </summary>
    string Actor { get; set; }

    /// <summary>
    /// Gets or sets a canonical dot-notated path in which the anomaly occurred
    /// </summary>
    string Path { get; set; }

    /// <summary>
    /// Child anomalies, such as errors on individual fields under one request error.
    /// </summary>
    IAnomalyDetailCollection GetSubAnomalies();

    /// <summary>
    /// Extra keyed data about the anomaly that is not covered by the fixed properties.
    /// </summary>
    IPropertyBag GetAnomalyData();
  }
}
