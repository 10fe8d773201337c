using System.Runtime.Serialization;


namespace Enterprise.ServiceModel
{
  /// <summary>
  /// A <see cref="RequestSequenceState"/> indicates whether an endpoint must confirm the state of a 
  /// previous or anticipating operation and may be used to sequence
  /// multiple requests were confirmation (reliability) or verification (during a
  /// long-running operation) is acceptable and rejection, retry, or acceptance 
  /// is concurrently possible.
  /// </summary>
	[DataContract( Name = "RequestSequenceState", Namespace = "urn:enterprise:entities" )]
  public enum RequestSequenceState
  {
		/// <summary>
		/// No sequencing applied to the request or request is the last in a sequence
		/// </summary>
    [EnumMember]
    None = 0,

    /// <summary>
		/// Denotes that a request is expected to follow previous guard requests which served to 
		/// validate larger request or response consistency across multiple exectutions of this 
		/// session endpoint. This status <strong>must</strong> be accompanied by a new
		/// <see cref="SessionKey"/> value - the <see cref="RequestCorrelation"/> property provides
		/// a linear pattern of <see cref="SessionKey"/> value chaining. 
    /// </summary>
    [EnumMember]
    Initial = 1,

    /// <summary>
		/// Indicates that a requeset did not send a <see cref="SessionKey"/> but requires
		/// a non-enveloped, possibly non-reliable, verification of state scoped to interim response-time
		/// but only using parameters outside of steady or stateful requests.
    /// </summary>
    [EnumMember]
    Verification = 2,

    /// <summary>
		/// Indicates that a non-reliable request or response receipt must be confirmed because 
		/// of a potentially enveloped reliable request, a specific resource state, or an operation
		/// that alters state
    /// </summary>
    [EnumMember]
    Confirmation = 3,
  }
}
