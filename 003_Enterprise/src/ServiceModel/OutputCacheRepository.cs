using System;
using System.Linq;
using System.Runtime.Serialization;


namespace Enterprise.ServiceModel
{
  /// <summary>
  /// The OutputCacheRepository enumeration allows you to specify in which locations a response
  /// may be cached.
  /// </summary>
  [Flags]
  [DataContract( Name = "OutputCacheLocation", Namespace = "urn:enterprise:servicemodel" )]
  public enum OutputCacheRepository
  {
		/// <summary>
		/// Specifies that caching should never happen and a document request always returns a new instance
		/// of the data
		/// </summary>
    [EnumMember]
    None = 0,

		/// <summary>
		/// Specifies that responses should be cached as an end-user typically has access to cache them
		/// </summary>
    [EnumMember]
    Client = 1,

		/// <summary>
		/// Specifies that data should be cached on the server that generated the response. Responses are
		/// sent from cache if available before document-generation causing throughput to increase, at the
		/// cost of performance during the initial request
		/// </summary>
    [EnumMember]
    Server = 2,

		/// <summary>
		/// Specifies that data should be cached on one or more proxies (i.e. server caches or general proxies) along the request-response chain
		/// </summary>
    [EnumMember]
    Proxy = 4,

		/// <summary>
		/// Specifies that data may be cached by any option
		/// </summary>
    [EnumMember]
    Public = Client | Server | Proxy,

		/// <summary>
		/// Specifies that data may be cached by either server or any client application but not in a shared cache
		/// </summary>
    [EnumMember]
    ClientAndServer = Client | Server,

		/// <summary>
		/// Specifies that data may be cached either by most client applications or by a stacked proxy-server but not by general server applications
		/// </summary>
		[EnumMember]
		ClientAndProxy = Client | Proxy
  }

  /// <summary>
  /// Revalidation options. All is -1, so every bit is set.
  /// </summary>
  [DataContract( Name = "OutputCacheRevalidation", Namespace = "urn:enterprise:servicemodel" )]
  [Flags]
  public enum OutputCacheRevalidation
  {

    /// <summary>
    /// All includes Proxy and any revalidation bit added later.
    /// </summary>
    [EnumMember]
    All = -1,
    /// <summary>
    /// Specifies that the cache must always revalidate
    /// </summary>
    [EnumMember]
    None = 0,
    /// <summary>
    /// Proxy is the only single bit defined so far. A new option needs the next power of two.
    /// </summary>
    [EnumMember]
    Proxy = 1,
  }

  /// <summary>
  /// How much of a response document is produced.
  /// </summary>
  [DataContract(Name = "OutputDocumentModel", Namespace = "urn:enterprise:servicemodel")]
  public enum OutputDocumentModel
  {
    /// <summary>
    /// Defines the use of the default output policy supplied by the service or client binary
    /// </summary>
    [EnumMember]
    Default = 0,

    /// <summary>
    /// Defines a complete response including all available metadata and data
    /// </summary>
    [EnumMember]
    Full = 1,

    /// <summary>
    /// Defines a partial response including a subset - as determined by business or technical
    /// policies - of the response-data where metadata for the response includes a representation
    /// that no additional data is available without filtering
    /// </summary>
    [EnumMember]
    Partial = 2,

    /// <summary>
    /// Defines a customized response for this request where the <see cref="DocumentFormat"/> may
    /// include a specific description of its contents, which may be published as a general reference
    /// entity (e.g. a view, view-extension, message, message-detail)
    /// </summary>
    [EnumMember]
    Custom = 3
  }
}
