using Foundation.Documentation;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Represents a <see cref="PropertyDefinition"/> within the documentation for an API.
    /// </summary>
    [DataObject]
    public class PropertyDefinition : IPropertyDefinition
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        [DataProperty("name")]
        public string Name
        {
            // Property name as serialized, taken from the property map rather than the CLR member
            // name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the <see cref="IMessageDefinitionReference" /> that describes the type of the property.
        /// </summary>
        [DataProperty("definition")]
        public IMessageDefinitionReference Definition
        {
            // Null when neither the return value nor the member gives a type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a <see cref="System.Boolean" /> value that indicates whether the return type is patchable, and may not be included every time.
        /// </summary>
        [DataProperty("patchable")]
        public bool Patchable
        {
            // Mirrors the map's optional flag; when no return-value description exists it stays
            // false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the title of the property.
        /// </summary>
        [DataProperty("title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description of the property.
        /// </summary>
        [DataProperty("description")]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an example value(s).
        /// </summary>
        [DataProperty("example_value")]
        public object ExampleValue
        {
            // Holds a single string for one example value, or a list of strings when several were
            // declared.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the documentation alongside the documentation.
        /// </summary>
        [DataProperty("documentation")]
        public IDocumentSectionCollection Documentation
        {
            // Null rather than empty when no sections remain after the summary and example
            // sections are reviewed.
            get;
            set;
        }
    }
}
