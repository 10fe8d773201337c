using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Foundation.Documentation
{
    public class DocumentationProvider : IDocumentationProvider
    {
        private readonly Dictionary<Assembly, IDocumentationProvider> _assemblies = new Dictionary<Assembly, IDocumentationProvider>();

        private readonly object _syncRoot = new object();

        /// <summary>
        /// Gets the default instance of this documentation provider model
        /// </summary>
        public static IDocumentationProvider Default { get; set; } = new DocumentationProvider();

        public DocumentationProvider()
        {
        }

        /// <param name="directory"></param>
        public DocumentationProvider(string directory)
        {
            this.Directory = directory;
        }

        public string Directory { get; protected set; }

        /// <param name="member"></param>
        /// <returns></returns>
        protected virtual IDocumentationProvider GetDocumentationProvider(MemberInfo member)
        {
            // A member that is neither a Type nor declared on one has a null DeclaringType, and
            // type.Assembly then throws.
            Type type = member as Type ?? member.DeclaringType;
            // This read happens inside the same lock as Add, so a read cannot overlap
            // a write to the Dictionary.
            IDocumentationProvider result;
            lock (_syncRoot)
            {
                if (!_assemblies.TryGetValue(type.Assembly, out result))
                {
                    // The lookup is checked again inside the lock, so each assembly gets only one
                    // AssemblyDocumentation.
                    if (!_assemblies.TryGetValue(type.Assembly, out result))
                    {
                        //Locate the directory where the documentation is located. The default place 
                        //is the same directory as the assembly.
                        result = new AssemblyDocumentation(type.Assembly, this.Directory);
                        _assemblies.Add(type.Assembly, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the documentation for the type given
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public virtual IDocumentSectionCollection GetDocumentation(MemberInfo member)
        {
            if (member == null)
            {
                return null;
            }

            var assembly = this.GetDocumentationProvider(member);
            return assembly?.GetDocumentation(member);
        }

        /// <summary>
        /// Gets the documentation for the enumerated value given
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual IDocumentSectionCollection GetEnumDocumentation(Type type, string name)
        {
            if(type == null || string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            var assembly = this.GetDocumentationProvider(type);
            return assembly?.GetEnumDocumentation(type, name);
        }
    }
}
