/*
 * Stands in for service documentation that could not be found: GetService returns it through the
 * IServiceDocumentation interface.
 */
using Foundation.ServiceModel;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;
using Foundation.Documentation;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A complex response type that signals a problem occured reviewing API service
    /// documentation.
    /// </summary>
    [DataObject]
    public class ServiceDocumentationAnomaly : Anomaly,
        IServiceDocumentation
    {
        /// <summary>
        /// Each member is an explicit interface implementation. It is reachable only through the
        /// interface, and reading it throws whatever Responses.BuildException returns for this
        /// anomaly.
        /// </summary>
        string IServiceDocumentation.Id => throw Responses.BuildException(this);
        string IServiceDocumentation.Title => throw Responses.BuildException(this);
        string IServiceDocumentation.Description => throw Responses.BuildException(this);
        IApiPathCollection IServiceDocumentation.Paths => throw Responses.BuildException(this);
        bool? IServiceDocumentation.IsProxy => throw Responses.BuildException(this);
        IOperationDocumentationCollection IServiceDocumentation.Operations => throw Responses.BuildException(this);
        IDocumentSectionCollection IServiceDocumentation.Documentation => throw Responses.BuildException(this);
    }
}
