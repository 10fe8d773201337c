/*
 * Describes one documented operation: its id and text, the paths it answers on, its response
 * definition, and its arguments and documentation sections.
 */
using System;
using Foundation.Documentation;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    [DataObject("operation_documentation")]
    public interface IOperationDocumentation
    {
        String Id { get; }
        String Title { get; }
        String Description { get; }

        IApiPathCollection Paths { get; }
        /// <summary>
        /// Nullable, so an operation may leave its proxy status unstated.
        /// </summary>
        bool? IsProxy { get; }
        IMessageDefinitionReference ResponseDefinition { get; }

        IArgumentDocumentationCollection Arguments { get; }
        IDocumentSectionCollection Documentation { get; }
    }
}
