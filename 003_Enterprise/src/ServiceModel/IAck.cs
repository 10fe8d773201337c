using Enterprise.Collections;
using System.Linq;

namespace Enterprise.ServiceModel
{
	/// <summary>
	///     Specifies an acknowledgement or response object that denotes whether an operation was successful.
	/// </summary>
	public interface IAck
	{
		/// <summary>
		///     Gets or sets the batch-request status code.
		/// </summary>
		decimal StatusCode { get; set; }

		/// <summary>
		///     Gets or sets the summary error message reported from the batch-requestor.
		/// </summary>
		string Message { get; set; }

		/// <summary>
		///     Gets or sets the specific RequestErrors as a collection.
		/// </summary>
		RequestErrorCollection Exceptions { get; set; }
	}

	/// <summary>
	/// The read-only view of IAck, for consumers that must not change the status, the message or
	/// the errors.
	/// </summary>
	public interface IAckReadOnly
	{
		/// <summary>
		///     Gets the batch-request status code.
		/// </summary>
		decimal StatusCode { get; }

		/// <summary>
		///     Gets the summary error message reported from the batch-requestor.
		/// </summary>
		string Message { get; }

		/// <summary>
		///     Gets the specific RequestErrors as a collection.
		/// </summary>
		RequestErrorCollection Exceptions { get; }
	}
}
