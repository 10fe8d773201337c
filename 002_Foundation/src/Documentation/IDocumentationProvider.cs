/*
 * Supplies documentation sections for a reflected member, or for one named value of an enum type.
 */
using System;
using System.Reflection;

namespace Foundation.Documentation {
    public interface IDocumentationProvider
    {
        IDocumentSectionCollection GetDocumentation(MemberInfo member);
        IDocumentSectionCollection GetEnumDocumentation(Type type,string name);
    }
}
