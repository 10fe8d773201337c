using Foundation.Documentation;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A component of documenting an API that describes a service hosted by the local
    /// environment, including a set of available operations.
    /// </summary>
    [DataObject]
    public class ServiceDocumentation : IServiceDocumentation
    {
        /// <summary>
        /// Gets the unique identifier for this documentation instance.
        /// </summary>
        [DataProperty("id")]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the title for this documentation instance.
        /// </summary>
        [DataProperty("title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the description for this documentation instance.
        /// </summary>
        [DataProperty("description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of API paths captured from the service controller
        /// and behaviors.
        /// </summary>
        [DataProperty("paths")]
        public IApiPathCollection Paths
        {
            // Built from controller host uris, so Verb is never set on these paths.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether or not this is a proxied API, thus hosted
        /// from a remote location.
        /// </summary>
        [DataProperty("proxy")]
        public bool? IsProxy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of documentation regarding the operations that can
        /// be consumed from the target service.
        /// </summary>
        [DataProperty("operations")]
        public IOperationDocumentationCollection Operations
        {
            // Filled only when a single service is requested; null in the service listing.
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of additional document sections related to the operation.
        /// </summary>
        [DataProperty("documentation")]
        public IDocumentSectionCollection Documentation
        {
            // Null when no sections remain after the title and description are extracted.
            get;
            set;
        }
    }
}
