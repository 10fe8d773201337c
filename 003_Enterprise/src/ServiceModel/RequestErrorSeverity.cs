using System.Runtime.Serialization;

namespace Enterprise.ServiceModel
{
  /// <summary>
  /// RequestErrorSeverity denotes the authoritative severity level of a specific RequestError.
  /// </summary>
  [DataContract(Name = "RequestErrorSeverity", Namespace = "urn:enterprise:entities")]
  public enum RequestErrorSeverity
  {
    /// <summary>
    /// Values 0 to 4 are graded severities. 400 and 500 reuse the HTTP client and server error
    /// classes.
    /// </summary>
    [EnumMember]
    Error = 0,
    [EnumMember]
    Warning = 1,
    [EnumMember]
    Informational = 2,
    [EnumMember]
    SuccessAudit = 3,
    [EnumMember]
    FailureAudit = 4,
    /// <summary>
    /// 400 and 500 leave room below them, so values 5 to 399 are still free for new grades.
    /// </summary>
    [EnumMember]
    ClientError = 400,
    [EnumMember]
    ServerError = 500
  }
}
