/*
 * Describes one documented service, which groups operations under its own paths. It carries the
 * same id, title, description, proxy flag and sections as an operation does.
 */
using Foundation.Documentation;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    [DataObject("service_documentation")]
    public interface IServiceDocumentation
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        IApiPathCollection Paths { get; }
        bool? IsProxy { get; }
        IOperationDocumentationCollection Operations { get; }
        IDocumentSectionCollection Documentation { get; }
    }
}
