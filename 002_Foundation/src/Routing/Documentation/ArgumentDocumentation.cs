using Foundation.Documentation;
using Foundation.Serialization;
using Foundation.Serialization.Documentation;

namespace Foundation.Routing.Documentation
{
    /// <summary>
    /// A component of an operation definition that describes an individual argument that can
    /// be provided to the operation.
    /// </summary>
    [DataObject]
    public class ArgumentDocumentation : IArgumentDocumentation
    {
        /// <summary>
        /// Gets the name of the operation argument.
        /// </summary>
        [DataProperty("name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to the argument type definition.
        /// </summary>
        [DataProperty("definition")]
        public IMessageDefinitionReference Definition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether or not the argument is required.
        /// </summary>
        [DataProperty("required")]
        public bool Required
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether or not the route parameter supports
        /// patching the destination object.
        /// </summary>
        [DataProperty("patchable")]
        public bool Patchable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the title of the operation argument.
        /// </summary>
        [DataProperty("title")]
        public string Title
        {
            // The documentation builder does not set this property.
            get;
            set;
        }

        /// <summary>
        /// Gest the description of the operation argument.
        /// </summary>
        [DataProperty("description")]
        public string Description
        {
            // Taken from the text of the matching param section.
            get;
            set;
        }

        /// <summary>
        /// Gets a formatted example for the value of an argument.
        /// </summary>
        [DataProperty("example_value")]
        public object ExampleValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a collection of attributes describing the argument.
        /// </summary>
        [DataProperty("attributes")]
        public IDocumentAttributeCollection Attributes
        {
            // Holds the param section's attributes other than "name"; null when there are none.
            get;
            set;
        }

        /// <summary>
        /// Gets additional document sections related to the argument.
        /// </summary>
        [DataProperty("sections")]
        public IDocumentSectionCollection Sections
        {
            // Child sections of the matching param section, as supplied.
            get;
            set;
        }
    }
}
