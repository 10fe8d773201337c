namespace Foundation.ServiceModel
{
    /// <summary>
    /// Represents a collection of available anomaly codes that may be reported to 
    /// service consumers.
    /// </summary>
    public static class AnomalyCodes
    {
        #region Constants

        /// <summary>
        /// Request was deemed invalid by the processor
        /// </summary>
        public static readonly string InvalidRequest = "invalid_request";
        /// <summary>
        /// The resource was not found
        /// </summary>
        public static readonly string NotFound = "not_found";
        /// <summary>
        /// The request was not authenticated
        /// </summary>
        public static readonly string AuthenticationRequired = "authentication_required";
        /// <summary>
        /// The request was denied by the service
        /// </summary>
        public static readonly string AccessDenied = "access_denied";
        /// <summary>
        /// The request processing could not be processed due to a conflict in the 
        /// parameters.
        /// </summary>
        public static readonly string Conflict = "conflict";
        /// <summary>
        /// The requested resource was removed or is no longer available.
        /// </summary>
        public static readonly string Gone = "gone";
        /// <summary>
        /// The provided request was too large
        /// </summary>
        public static readonly string TooLarge = "too_large";
        /// <summary>
        /// Required information could not be found
        /// </summary>
        public static readonly string Required = "required";

        /// <summary>
        /// A service operation encountered an unhandled exception
        /// </summary>
        public static readonly string UnhandledException = "unhandled_exception";
        /// <summary>
        /// The service operation is not implemented yet.
        /// </summary>
        public static readonly string NotImplemented = "not_implemented";
        /// <summary>
        /// The service is unavailable
        /// </summary>
        public static readonly string Unavailable = "unavailable";
        /// <summary>
        /// The service is undergoing maintenance
        /// </summary>
        public static readonly string Maintenance = "maintenance";
        /// <summary>
        /// The current operation was not supported by the service.
        /// </summary>
        public static readonly string NotSupported = "not_supported";
        /// <summary>
        /// The requested operation timed out
        /// </summary>
        public static readonly string Timeout = "timeout";

        #endregion
    }
}
