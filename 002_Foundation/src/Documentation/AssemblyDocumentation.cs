using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;


namespace Foundation.Documentation
{
    /// <summary>
    /// Provides storage and discovery capabilities for documentation embedded in an assembly
    /// </summary>
    public class AssemblyDocumentation : IDocumentationProvider
    {
        /// <summary>
        /// The documentation loaded for the assembly, grouped by member name
        /// </summary>
        private IDictionary<string, DocumentSectionCollection> _mappings;

        /// <summary>
        /// Provides a semaphore preventing multiple attempts to initialize the object simultaneously
        /// </summary>
        private readonly AutoResetEvent _gate = new AutoResetEvent(true);

        /// <summary>
        /// Gets the timeout after which the synchronization lock attempt to load the documentation will 
        /// be abandoned.
        /// </summary>
        public TimeSpan WaitTimeout { get; set; } = TimeSpan.FromSeconds(15);

        /// <summary>
        /// Initializes a new object 
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="directory"></param>
        public AssemblyDocumentation(Assembly assembly, string directory)
            : this(assembly.GetName(), directory)
        {
        }

        /// <summary>
        /// Initializes a new object
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="directory"></param>
        public AssemblyDocumentation(AssemblyName assembly, string directory)
        {
            if (directory == null)
            {
                // The code base is used only when no directory is given. If the code base is also
                // missing, Directory stays null and the lookup uses the current directory.
                var codebase = assembly.CodeBase;
                if (codebase != null)
                {
                    directory = Path.GetDirectoryName(codebase);
                    if (directory.StartsWith("file:"))
                    {
                        //file: and three slash characters
                        directory = directory.Substring(6);
                    }
                }
            }

            this.Assembly = assembly;
            this.Directory = directory;
        }

        /// <summary>
        /// Gets the for which the documentation will be provided
        /// </summary>
        public AssemblyName Assembly
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the directory where the documentation is stored
        /// </summary>
        public string Directory
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the documentation for the named member description provided
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected virtual IDocumentSectionCollection GetDocumentation(string name)
        {
            // A dictionary that is loaded but empty, because the file was missing or had no
            // members, returns null without trying to load again.
            if (_mappings == null)
            {
                this.Load();
            }
            else if(_mappings.Count == 0)
            {
                return null;
            }

            if (name != null &&
                _mappings.TryGetValue(name, out var result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the documentation for the given member
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public virtual IDocumentSectionCollection GetDocumentation(MemberInfo member)
        {
            var name = GetMemberName(member);
            return GetDocumentation(name);
        }

        /// <summary>
        /// Gets the documentation for the named type and enumeration value provided
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual IDocumentSectionCollection GetEnumDocumentation(Type type, string name)
        {
            // Enum values appear in the documentation file as fields of their type, which explains
            // the "F:" prefix.
            string memberName = string.Format("F:{0}.{1}", GetTypeName(type), name);
            return GetDocumentation(memberName);
        }

        /// <summary>
        /// Gets the member name applicable for the given member
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        protected virtual string GetMemberName(MemberInfo member)
        {
            if (member is Type type)
            {
                return string.Format("T:{0}", GetTypeName(type));
            }

            if (member is PropertyInfo property)
            {
                // Indexed properties get no parameter list, so their documentation names do not
                // match entries that include parameters.
                return string.Format("P:{0}.{1}", GetTypeName(property.DeclaringType), property.Name);
            }

            if (member is FieldInfo field)
            {
                return string.Format("F:{0}.{1}", GetTypeName(field.DeclaringType), field.Name);
            }

            if (member is MethodInfo method)
            {
                return GetMethodName(method);
            }

            // Constructors, events and other members give null, and GetDocumentation then returns
            // null for them.
            return null;
        }

        /// <summary>
        /// Gets the name of the type as it would appear as a comment node identifier within the XML 
        /// documentation file.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected virtual object GetTypeName(Type type)
        {
            // FullName uses '+' for nested types and brackets for generic arguments, while
            // documentation identifiers use '.' and braces. Such types will not match.
            return type.FullName;
        }

        /// <summary>
        /// Gets the member name of the method as it would appear as a comment node identifier within the XML 
        /// documentation file.
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        protected virtual string GetMethodName(MethodInfo method)
        {
            var result = new StringBuilder();
            result.Append("M:");
            result.Append(GetTypeName(method.DeclaringType));
            result.Append(".");
            result.Append(method.Name);

            var parameters = method.GetParameters();
            // A method with no parameters has no parentheses, which is how parameterless members
            // are named in the documentation file.
            if (parameters.Length > 0)
            {
                result.Append("(");
                for (int i = 0; i < parameters.Length; ++i)
                {
                    if (i > 0)
                    {
                        result.Append(",");
                    }
                    result.Append(GetTypeName(parameters[i].ParameterType));
                }

                result.Append(")");
            }

            return result.ToString();
        }

        /// <summary>
        /// Loads the documentation into memory so that it can be queried
        /// </summary>
        protected void Load()
        {
            // WaitOne with a timeout makes concurrent first callers load in turn. A caller that
            // waits too long gets SynchronizationLockException instead of blocking forever.
            if(!_gate.WaitOne(WaitTimeout))
            {
                throw new SynchronizationLockException("Timeout occurred while attempting to load documentation for " + this.Assembly.FullName);
            }

            try
            {
                // The check is repeated after taking the gate, so a caller that waited does not
                // load the file a second time.
                if (_mappings == null)
                {
                    _mappings = LoadDocumentation();
                }
            }
            finally
            {
                // The gate is always set again, even if loading throws, so later callers are not
                // locked out. In that case _mappings stays null and the next call retries.
                _gate.Set();
            }
        }

        /// <summary>
        /// Loads the documentation file into memory, grouping and caching it by name.
        /// </summary>
        protected virtual IDictionary<string, DocumentSectionCollection> LoadDocumentation()
        {
            var result = new Dictionary<string, DocumentSectionCollection>();

            // The file is expected to be named after the assembly with an .xml extension.
            var documenationFile = Path.Combine(this.Directory ?? string.Empty, this.Assembly.Name + ".xml");
            if (!File.Exists(documenationFile))
            { 
                return result;
            }

            using (XmlReader reader = XmlReader.Create(documenationFile))
            {
                if (reader.ReadToFollowing("doc") &&
                    reader.ReadToFollowing("members"))
                {
                    LoadMembers(reader.ReadSubtree(), result);
                }
            }
            
            return result;
        }

        /// <summary>
        /// Walks the members collection within the documentation file, grouping the value to their named 
        /// member name.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="mappings"></param>
        protected virtual void LoadMembers(XmlReader reader, Dictionary<string, DocumentSectionCollection> mappings)
        {
            if (!reader.ReadToFollowing("member"))
            {
                return;
            }

            do
            {
                // GetAttribute returns null when the attribute is missing, and a null dictionary
                // key throws ArgumentNullException.
                string name = reader.GetAttribute("name");

                // Entries that repeat the same name are merged into one collection, not replaced.
                if(!mappings.TryGetValue(name, out var member))
                {
                    member = new DocumentSectionCollection();
                    mappings.Add(name, member);
                }

                LoadMember(reader, member);
            }
            while (reader.ReadToNextSibling("member"));
        }

        private void LoadMember(XmlReader reader, DocumentSectionCollection member)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    return;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    DocumentSection section = this.ReadSection(reader);
                    member.Add(section);
                }
            }
        }

        private DocumentSection ReadSection(XmlReader reader)
        {
            DocumentSection result = new DocumentSection()
            {
                Type = reader.Name
            };

            if (reader.AttributeCount > 0)
            {
                var attributes = new DocumentAttributeCollection(reader.AttributeCount);
                result.Attributes = attributes;

                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    // MoveToAttribute moves the reader off the element, and MoveToElement below is
                    // required before IsEmptyElement or Read can be used correctly.
                    reader.MoveToAttribute(i);

                    attributes.Set(reader.Name, reader.Value);
                }
            }

            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                return result;
            }

            var content = new DocumentSectionCollection();
            var hasElements = false;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
                else if (reader.NodeType == XmlNodeType.Text ||
                         reader.NodeType == XmlNodeType.CDATA)
                {
                    var value = CorrectTextFromXml(reader.Value);
                    var section = new DocumentSection()
                    {
                        Text = value
                    };
                    content.Add(section);
                }
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    DocumentSection section = this.ReadSection(reader);
                    content.Add(section);
                    hasElements = true;
                }
            }

            // Text mixed with child elements is kept as separate sections. Text alone is joined
            // into a single Text value, and the nested list is dropped.
            if (hasElements)
            {
                result.Sections = content;
            }
            else if(content.Count > 0)
            {
                var builder = new StringBuilder();
                foreach (var item in content)
                {
                    builder.Append(item.Text);
                }
                result.Text = builder.ToString().Trim();
            }
 
            return result;
        }

        /// <summary>
        /// When XML content is parsed from leading whitespace, new line characters are injected 
        /// into the result which need to be stripped. When comment values appear on new lines
        /// then the leading and trailing values would be the environment's new line marker,
        /// however the material content of the comment value isn't.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual string CorrectTextFromXml(string value)
        {
            if (value == null)
            {
                return null;
            }

            var builder = new StringBuilder(value.Length);
            var first = true;
            var hasContent = false;
            var whitespaceCount = 0;
            for (var ix = 0; ix < value.Length; ix++)
            {
                var cc = value[ix];

                //separate the lines with new lines, but skip blank lines
                if (cc == '\n' || cc == '\r')
                {
                    // Line breaks before the first line of content are dropped. Later line breaks
                    // are kept, including the ones that produce blank lines.
                    if (hasContent || !first)
                    {
                        builder.Append(cc);
                    }

                    first = false;
                    hasContent = false;
                    whitespaceCount = 0;
                }

                //skip up to twelve characters of leading whitespace, but not whitespace that appears within the value
                else if (!first && !hasContent && char.IsWhiteSpace(cc) && whitespaceCount < 12)
                {
                    ++whitespaceCount;
                }
                else
                {
                    hasContent = true;
                    builder.Append(cc);
                }
            }

            return builder.ToString();
        }
    }
}
