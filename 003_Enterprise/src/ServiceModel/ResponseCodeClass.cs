using System.Runtime.Serialization;

namespace Enterprise.ServiceModel
{
  /// <summary>
  /// The HTTP response class as a code from 0 to 3, where Unknown is -1.
  /// </summary>
  [DataContract(Name = "ResponseCodeClass", Namespace = "urn:enterprise:entities")]
  public enum ResponseCodeClass
  {
    [EnumMember]
    Unknown = -1,
    [EnumMember]
    Success = 0,
    [EnumMember]
    Redirection = 1,
    [EnumMember]
    ClientError = 2,
    [EnumMember]
    ServerError = 3
  }
}
