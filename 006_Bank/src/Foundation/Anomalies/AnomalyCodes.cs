namespace Foundation.Anomalies {
    /// <summary>
    /// Represents a set of default anomaly codes within the system
    /// </summary>
    public static class AnomalyCodes {
        /// <summary>
        /// Gets the standard value associated to invalid requests
        /// </summary>
        public static readonly string InvalidRequest = "invalid_request";

        /// <summary>
        /// Gets the standard value associated to not found issues
        /// </summary>
        public static readonly string NotFound = "not_found";

        /// <summary>
        /// Gets the standard value associated to authentication requests
        /// </summary>
        public static readonly string AuthenticationRequired = "authentication_required";

        /// <summary>
        /// Gets the standard value associated to access denied issues
        /// </summary>
        public static readonly string AccessDenied = "access_denied";

        /// <summary>
        /// Gets the standard value associated to conflicts
        /// </summary>
        public static readonly string Conflict = "conflict";

        /// <summary>
        /// Gets the standard value associated to gone
        /// </summary>
        public static readonly string Gone = "gone";

        /// <summary>
        /// Gets the standard value associated to too large
        /// </summary>
        public static readonly string TooLarge = "too_large";

        /// <summary>
        /// Gets the standard value associated to required
        /// </summary>
        public static readonly string Required = "required";

        /// <summary>
        /// Gets the standard value associated to unhandled exceptions
        /// </summary>
        public static readonly string UnhandledException = "unhandled_exception";

        /// <summary>
        /// Gets the standard value associated to not implemented
        /// </summary>
        public static readonly string NotImplemented = "not_implemented";

        /// <summary>
        /// Gets the standard value associated to unavailable
        /// </summary>
        public static readonly string Unavailable = "unavailable";

        /// <summary>
        /// Gets the standard value associated to maintenance
        /// </summary>
        public static readonly string Maintenance = "maintenance";

        /// <summary>
        /// Gets the standard value associated to not supported
        /// </summary>
        public static readonly string NotSupported = "not_supported";

        /// <summary>
        /// Gets the standard value associated to timeout
        /// </summary>
        public static readonly string Timeout = "timeout";
    }
}
