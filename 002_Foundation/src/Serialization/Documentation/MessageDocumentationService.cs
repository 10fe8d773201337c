using System.Collections.Generic;
using Foundation.Documentation;
using Foundation.Packaging;
using Foundation.Reflection;
using Foundation.Routing;

namespace Foundation.Serialization.Documentation
{
    /// <summary>
    /// Describes the documentation provider for serialization.
    /// </summary>
    [Api("api/documentation")]
    public class MessageDocumentationService : IMessageDocumentationService
    {
        /// <summary>
        /// Initializes a new <see cref="MessageDocumentationService" /> instance.
        /// </summary>
        /// <param name="packages">An <see cref="IPackageLoadContext" /> used to locate new/expanded data types.</param>
        /// <param name="serialization">An <see cref="ISerializationTypeResolver" /> implementation to use when resolving serialization mappings.</param>
        /// <param name="docs">An optional <see cref="IDocumentationProvider"/> implementation used to expose descriptions and otherd documentation.</param>
        public MessageDocumentationService(IPackageLoadContext packages, ISerializationTypeResolver serialization, IDocumentationProvider docs)
        {
            // The documentation provider may be null; every use goes through a null-conditional
            // call, so a missing provider only leaves titles, descriptions and sections empty.
            Packages = packages;
            Serialization = serialization;
            Documentation = docs;
        }

        /// <summary>
        /// Gets the <see cref="IPackageLoadContext" /> used to locate new/expanded data types.
        /// </summary>
        public IPackageLoadContext Packages { get; protected set; }
        /// <summary>
        /// Gets the <see cref="ISerializationTypeResolver" /> implementation to use when resolving serialization mappings.
        /// </summary>
        public ISerializationTypeResolver Serialization { get; protected set; }
        /// <summary>
        /// Gets the <see cref="IDocumentationProvider"/> implementation used to expose descriptions and otherd documentation.
        /// </summary>
        public IDocumentationProvider Documentation { get; protected set; }
        
        
        /// <summary>
        /// Gets the <see cref="IMessageDefinitionCollection"/> that describes the <see cref="MessageDefinition"/> instances provided based on the <see cref="MessageDefinitionRequest" /> supplied.
        /// </summary>
        /// <param name="definition">A <see cref="MessageDefinitionRequest" /> that describes the message definition to receive.</param>
        /// <returns>Returns an <see cref="IMessageDefinitionCollection" /> with the respective <see cref="MessageDefinition" /> instance(s) describing the provided message definition.</returns>
        [ApiRead("message")]
        public virtual IMessageDefinitionCollection GetMessageDefinitions(MessageDefinitionRequest definition)
        {
            // A null request yields an empty collection rather than an error, because
            // EnumerateContractDefinitions checks the namespace with a null-conditional access.
            var msgs = new MessageDefinitionCollection();
            msgs.AddRange(EnumerateContractDefinitions(definition));
            return msgs;
        }

        /// <summary>
        /// Gets the <see cref="IMessageDefinitionCollection"/> that describes the <see cref="MessageDefinition"/> instances provided based on the <see cref="MessageDefinitionRequestCollection" /> supplied.
        /// </summary>
        /// <param name="definitions">A <see cref="MessageDefinitionRequestCollection" /> that describes the message definition(s) to receive.</param>
        /// <returns>Returns an <see cref="IMessageDefinitionCollection" /> with the respective <see cref="MessageDefinition" /> instance(s) describing the provided message definitions.</returns>
        [ApiRead("messages")]
        public virtual IMessageDefinitionCollection GetMessageDefinitions(MessageDefinitionRequestCollection definitions)
        {
            var msgs = new MessageDefinitionCollection();
            // A null request collection returns an empty result instead of throwing, matching the
            // single-request overload.
            if (definitions == null)
                return msgs;

            foreach (var def in definitions)
            {
                msgs.AddRange(EnumerateContractDefinitions(def));
            }

            return msgs;
        }

        /// <summary>
        /// Enumerates the contracts that match the <see cref="MessageDefinitionRequest" /> provided.
        /// </summary>
        /// <param name="message">A <see cref="MessageDefinitionRequest" /> that describes the message definitions to receive.</param>
        /// <returns>Returns an enumerable collection of <see cref="IMessageDefinition" /> instances.</returns>
        protected virtual IEnumerable<IMessageDefinition> EnumerateContractDefinitions(MessageDefinitionRequest message)
        {
            // Both namespace and name must be non-blank; a request missing either produces no
            // definitions at all, not a partial match.
            if (!string.IsNullOrWhiteSpace(message?.Namespace))
            {
                if (string.IsNullOrWhiteSpace(message.Name))
                    yield break;

                // Surrounding whitespace is trimmed from each part so that " Foo " and "Bar"
                // resolve to "Foo.Bar".
                var fullName = message.Namespace.Trim() + "." + message.Name.Trim();
                // The package context may return several types for one name, one per version, so
                // each match is documented; a null version is passed straight through to the
                // lookup.
                var types = Packages.GetTypes(fullName, null, message.Version);

                if (types != null)
                {
                    foreach (var type in types)
                    {
                        var def = BuildDocumentation(type);
                        // Overrides may return null to drop a type; such entries are skipped
                        // rather than added as empty definitions.
                        if (def != null)
                            yield return def;
                    }
                }
            }
        }
        /// <summary>
        /// Builds a <see cref="MessageDefinition" /> instance based on the type provided.
        /// </summary>
        /// <param name="type">The <see cref="System.Type" /> to use when generating the documentation.</param>
        /// <returns>Returns a <see cref="MessageDefinition" /> instance that describes the message type.</returns>
        protected virtual MessageDefinition BuildDocumentation(System.Type type)
        {
            var msg = new MessageDefinition();
            msg.Namespace = type.Namespace;
            msg.Name = type.Name;
            var ass = type.Assembly.GetName();
            msg.Version = ass?.Version?.ToString();
            var docs = Documentation?.GetDocumentation(type);
            // The summary section is consumed here into title and description; only the remaining
            // sections are kept, and an empty list is stored as null so the payload omits it.
            var sections = ReviewSections(docs, out var title, out var description);
            msg.Title = title;
            msg.Description = description;
            msg.Documentation = sections.Count > 0 ? sections : null;
            msg.EnumValues = GetEnumValues(type);

            var map = Serialization.GetTypeMap(type);
            // An interface has no properties of its own to document, so the map of its default
            // implementation is used; if none is registered, map becomes null and properties are
            // left unset.
            if (type.IsInterface)
                map = map?.DefaultType;

            if (map != null)
            {
                msg.Properties = BuildProperties(map);
            }

            // Collection shape comes from the serialization map when known; otherwise it falls
            // back to reflecting over the type itself, so unmapped types can still be reported as
            // arrays or dictionaries.
            var arrayInfo = map?.TypeManagement?.Collection ?? DynamicCollection.Get(type);
            var format = ReviewForCollection(arrayInfo, out var boundType);
            if (format != CollectionFormat.None)
            {
                msg.CollectionFormat = format;
                msg.CollectionDefinition = boundType;
            }

            return msg;
        }
        /// <summary>
        /// Gets an <see cref="IEnumDefinitionCollection"/> instance that indicates the potential values that can be associated with an enumerable value.
        /// </summary>
        /// <param name="type">The <see cref="System.Type" /> from which to check.</param>
        /// <returns>Returns an <see cref="IEnumDefinitionCollection" /> instance, unless the type does not represent an enumerable, in which case <c>null</c> is returned.</returns>
        protected virtual IEnumDefinitionCollection GetEnumValues(System.Type type)
        {
            // Non-enum types return null, which leaves EnumValues out of the definition rather
            // than sending an empty list.
            if (!type.IsEnum)
                return null;
            
            // check for an enum; we can use the definition to pass the values
            var names = System.Enum.GetNames(type);
            // One entry is created per declared name; enums with aliased values therefore list
            // every alias separately.
            var en = new EnumDefinitionCollection(names.Length);
            foreach (var val in names)
            {
                var e = new EnumDefinition();
                e.Name = val;

                var edocs = Documentation?.GetEnumDocumentation(type, val);
                var esections = ReviewSections(edocs, out var etitle, out var edescription);
                e.Title = etitle;
                e.Description = edescription;
                e.Documentation = esections.Count > 0 ? esections : null;

                en.Add(e);
            }
            return en;
        }

        /// <summary>
        /// Reviews the <see cref="DynamicCollection" /> provided for a collection reference.
        /// </summary>
        /// <param name="collection">A <see cref="DynamicCollection" /> instance that describes the collection.</param>
        /// <param name="ofType">An <see cref="IMessageDefinitionReference" /> used to indicated the bound definition of the collection instances.</param>
        /// <returns>A <see cref="CollectionFormat" /> unless the <paramref name="collection" /> supplied does not represent a collection, in which case the value <see cref="CollectionFormat.None" /> is returned.</returns>
        protected virtual CollectionFormat ReviewForCollection(DynamicCollection collection, out IMessageDefinitionReference ofType)
        {
            // Both the out value and the return must be set on every path; a missing or
            // non-collection description reports None with no bound type.
            if (collection == null || collection.Style == CollectionStyle.None)
            {
                ofType = null;
                return CollectionFormat.None;
            }

            ofType = null;
            if (collection.IsDictionary)
            {
                // the second generic is the value of a dictionary collection, which we'll use here.
                if (collection.GenericArguments != null && collection.GenericArguments.Length > 1)
                    ofType = GetDefinitionReference(collection.GenericArguments[1]);
                // A dictionary with fewer than two generic arguments is still reported as
                // Dictionary, just with no bound value type.
                return CollectionFormat.Dictionary;
            }
            
            if (collection.GenericArguments != null && collection.GenericArguments.Length > 0)
                ofType = GetDefinitionReference(collection.GenericArguments[0]);

            // Any other collection style is treated as an array; its element type is the first
            // generic argument when present, otherwise ofType stays null.
            return CollectionFormat.Array;
        }
        /// <summary>
        /// Builds an <see cref="IPropertyDefinitionCollection" /> collection that describes the properties on the <see cref="ITypeMap" /> provided.
        /// </summary>
        /// <param name="mapping">The <see cref="ITypeMap" /> info to review.</param>
        /// <returns>Returns a <see cref="IPropertyDefinitionCollection" /> instance.</returns>
        protected virtual IPropertyDefinitionCollection BuildProperties(ITypeMap mapping)
        {
            // Types with no mapped properties return null rather than an empty collection, so the
            // field is omitted from the definition.
            if (mapping.Properties == null || mapping.Properties.Count == 0)
                return null;
            
            var props = new PropertyDefinitionCollection(mapping.Properties.Count);
            foreach (var prop in mapping.Properties)
            {
                var def = BuildDocumentation(prop);
                if (def != null)
                    props.Add(def);
            }

            return props;
        }
        /// <summary>
        /// Builds an <see cref="IPropertyDefinition" /> based on the <see cref="IPropertyMap" /> provided.
        /// </summary>
        /// <param name="property">The <see cref="IPropertyMap" /> to read.</param>
        /// <returns>Returns an <see cref="IPropertyDefinition" /> instance.</returns>
        protected virtual PropertyDefinition BuildDocumentation(IPropertyMap property)
        {
            var prop = new PropertyDefinition();
            prop.Name = property.Name;
            var docs = Documentation?.GetDocumentation(property.Member);
            // This overload also collects example values; several example sections are merged into
            // one list by ReviewExample.
            var sections = ReviewSections(docs, out var title, out var description, out var example);
            prop.Title = title;
            prop.Description = description;
            prop.Documentation = sections.Count > 0 ? sections : null;
            prop.ExampleValue = example;
            
            // get the property
            System.Type propType;
            // The serialized return type takes priority over the declared member type, because the
            // map may serialize the member as a different type than it is declared with.
            if (property.ReturnValue?.Type != null)
                propType = property.ReturnValue.Type;
            else if (property.Member is System.Reflection.PropertyInfo p)
                propType = p.PropertyType;
            else if (property.Member is System.Reflection.FieldInfo f)
                propType = f.FieldType;
            else
                propType = null;

            prop.Definition = GetDefinitionReference(propType);
            // Patchable is only set when a return-value description exists; otherwise it keeps its
            // default of false.
            if (property.ReturnValue != null)
                prop.Patchable = property.ReturnValue.IsOptional;

            return prop;
        }


        /// <summary>
        /// Reviews the <see cref="IDocumentSectionCollection"/> instance provided and registers a new <see cref="IDocumentSectionCollection"/> instance.
        /// </summary>
        /// <param name="docs">A <see cref="IDocumentSectionCollection" /> that describes the documentation sections.</param>
        /// <param name="title">Receives the parsed title, if any; otherwise receives <c>null</c>.</param>
        /// <param name="description">Receives the parsed description (if any); otherwise receives <c>null</c>.</param>
        /// <returns>Returns a new <see cref="IDocumentSectionCollection" /> instance that describes the reviewed documentation.</returns>
        protected virtual IDocumentSectionCollection ReviewSections(IDocumentSectionCollection docs, out string title, out string description)
        {
            title = null;
            description = null;

            var output = new DocumentSectionCollection();
            if (docs != null)
            {
                foreach (var doc in docs)
                {
                    if (string.Equals(doc.Type, "summary", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // If more than one summary appears, the last one wins for title and
                        // description, because each call overwrites both out values.
                        if (ReviewSummary(doc, out title, out description))
                            output.Add(doc);
                    }
                    else
                        output.Add(doc);
                }
            }
            return output;
        }
        /// <summary>
        /// Reviews the <see cref="IDocumentSectionCollection"/> instance provided and registers a new <see cref="IDocumentSectionCollection"/> instance.
        /// </summary>
        /// <param name="docs">A <see cref="IDocumentSectionCollection" /> that describes the documentation sections.</param>
        /// <param name="title">Receives the parsed title, if any; otherwise receives <c>null</c>.</param>
        /// <param name="description">Receives the parsed description (if any); otherwise receives <c>null</c>.</param>
        /// <param name="example">Receives the parsed example value if any; otherwise receives <c>null</c>.</param>
        /// <returns>Returns a new <see cref="IDocumentSectionCollection" /> instance that describes the reviewed documentation.</returns>
        protected virtual IDocumentSectionCollection ReviewSections(IDocumentSectionCollection docs, out string title, out string description, out object example)
        {
            title = null;
            description = null;
            example = null;

            var output = new DocumentSectionCollection();
            if (docs != null)
            {
                foreach (var doc in docs)
                {
                    if (string.Equals(doc.Type, "summary", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // A summary with nested sections is kept in the output so that its
                        // structure is not lost; a plain-text summary is reduced to the
                        // description and removed.
                        if (ReviewSummary(doc, out title, out description))
                            output.Add(doc);
                    }
                    else if (string.Equals(doc.Type, "example", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // The running example is passed in and returned so that several example
                        // sections add up: one value stays a string, and a second turns it into a
                        // list, e.g. "a" then "b" gives ["a","b"].
                        var (include, value) = ReviewExample(doc, example);
                        example = value;
                        if (include)
                            output.Add(doc);
                    }
                    else
                        output.Add(doc);
                }
            }
            return output;
        }

        /// <summary>
        /// Reviews the summary <see cref="IDocumentSection"/> instance provided.
        /// </summary>
        /// <param name="summary">A <see cref="IDocumentSection" /> that describes the summary section.</param>
        /// <param name="title">Receives the title of the summary, if any; otherwise receives <c>null</c>.</param>
        /// <param name="description">Receives the description of the summary, if any; otherwise receives the text for the <paramref name="summary" />.</param>
        /// <returns>Returns <c>false</c> if the section should be excluded from the reference; otherwise returns <c>true</c>.</returns>
        protected virtual bool ReviewSummary(IDocumentSection summary, out string title, out string description)
        {
            // The title comes from a "title" attribute, not from the text; without that attribute
            // it is null even when a description is found.
            title = summary.Attributes?.Get("title")?.ToString();
            // A flat summary is folded entirely into description and dropped from the sections; a
            // structured one is kept whole and leaves description null.
            if (summary.Sections == null || summary.Sections.Count == 0)
            {
                description = summary.Text;
                return false;
            }
            description = null;
            return true;
        }
        /// <summary>
        /// Reviews the example <see cref="IDocumentSection"/> instance provided.
        /// </summary>
        /// <param name="section">A <see cref="IDocumentSection" /> that describes the example section.</param>
        /// <param name="current">The current example value, if any.</param>
        /// <returns>Returns <c>false</c> if the section should be excluded from the reference; otherwise returns <c>true</c> if the example is included in the definition.</returns>
        protected virtual (bool include, object value) ReviewExample(IDocumentSection section, object current)
        {
            // The section is kept only if it has body content; an example given solely as a value
            // attribute is reported through the value and not duplicated as a section.
            var include = (section.Sections != null && section.Sections.Count > 0) || !string.IsNullOrWhiteSpace(section.Text);
            var value = section.Attributes?.Get("value")?.ToString();
            if (string.IsNullOrWhiteSpace(value))
                return (include, current);
            
            if (current != null)
            {
                // A single earlier value is promoted to a list the first time a second value
                // arrives; later values append to that same list.
                if (!(current is IList<object>))
                {
                    current = new List<object> { current };
                }
                ((IList<object>)current).Add(value);
            }
            else
                current = value;
            return (include, current);
        }


        /// <summary>
        /// Gets a <see cref="MessageDefinitionReference" /> that describes the type mapping provided.
        /// </summary>
        /// <param name="type">An <see cref="ITypeMap" /> that describes the serialization map to locate.</param>
        /// <returns>Returns a <see cref="MessageDefinitionReference" /> instance.</returns>
        protected virtual MessageDefinitionReference GetDefinitionReference(ITypeMap type)
        {
            return GetDefinitionReference(type?.Type);
        }
        /// <summary>
        /// Gets an <see cref="IMessageDefinitionReference" /> that describes the type provided.
        /// </summary>
        /// <param name="type">The <see cref="System.Type" /> to review.</param>
        /// <returns>Returns a <see cref="MessageDefinitionReference" /> instance.</returns>
        protected virtual MessageDefinitionReference GetDefinitionReference(System.Type type)
        {
            if(type == null)
                return null;

            // Nullable value types are unwrapped so that int? is described as int with the
            // Nullable flag set instead of as Nullable`1.
            var dataType = DynamicType.Get(type);
            var nullable = false;
            if (dataType.Casting is INullableDynamicCast c && c.NullableValueType != null)
            {
                type = c.NullableValueType;
                nullable = true;
            }

            var code = OpenIdentifier.GetIdentifierCode(type);
            var def = new MessageDefinitionReference();
            // The namespace is kept only for custom types and enums; identifier-coded types and
            // object leave it null so clients treat them as built-in names.
            def.Namespace = (code == IdentifierType.Unknown && type != typeof(object)) || type.IsEnum ? type.Namespace : null;
            def.Name = type.Name;
            if(nullable)
                def.Nullable = true;
            if (type.IsEnum)
                def.IsEnum = true;
            // The collection check runs on the original type, before unwrapping a nullable, so the
            // element or value type of a collection is reported through CollectionDefinition.
            var format = ReviewForCollection(dataType.Collection, out var boundType);
            if (format != CollectionFormat.None)
            {
                def.CollectionFormat = format;
                def.CollectionDefinition = boundType;
            }
            return def;
        }
    }
}
