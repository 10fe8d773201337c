using Foundation.Serialization;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A standard component of an API instance that describes the specific
    /// uri and method an API operation can be engaged by.
    /// </summary>
    [DataObject("api_path")]
    public class ApiPath : IApiPath
    {
        /// <summary>
        /// Gets the scheme of this API path instance.
        /// </summary>
        [DataProperty("scheme")]
        public string Scheme
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the host of this API path instance.
        /// </summary>
        [DataProperty("host")]
        public string Host
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the port of this API path instance.
        /// </summary>
        [DataProperty("port")]
        public int? Port
        {
            // The port is nullable and is copied as-is from the source uri.
            get;
            set;
        }

        /// <summary>
        /// Gets the path of this API path instance.
        /// </summary>
        [DataProperty("path")]
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the verb of this API path instance.
        /// </summary>
        [DataProperty("verb")]
        public string Verb
        {
            // The verb is set only for operation paths; it is null on service-level host paths.
            get;
            set;
        }
    }
}
