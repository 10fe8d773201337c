using Foundation.Documentation;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A component of a service that describes an individual path that is handled by the
    /// the host instance.
    /// </summary>
    [DataObject("operation_documentation")]
    public class OperationDocumentation : IOperationDocumentation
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
        /// Gets a collection of API paths captured from the service operation
        /// behavior.
        /// </summary>
        [DataProperty("paths")]
        public IApiPathCollection Paths
        {
            // Built from behavior uris, so each path carries a verb.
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
        /// Gets a reference to the definition of this operation's response.
        /// </summary>
        [DataProperty("response_definition")]
        public IMessageDefinitionReference ResponseDefinition
        {
            // Refers to the mapped return type when one exists, otherwise the method's return
            // type.
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of argument definitions that can supplied to
        /// the operation instance.
        /// </summary>
        [DataProperty("arguments")]
        public IArgumentDocumentationCollection Arguments
        {
            // Arguments appear in the same order as the route parameters.
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of additional document sections related to the operation.
        /// </summary>
        [DataProperty("documentation")]
        public IDocumentSectionCollection Documentation
        {
            // Holds sections not consumed as the summary or as parameter docs; null when none
            // remain.
            get;
            set;
        }
    }
}
