/*
 * An attribute that records a name and a workspace on a class, interface or struct. It can be
 * applied once per type and is not inherited by derived types.
 */
using System;

namespace Enterprise
{
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Interface|AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
    public class ContentDesignerAttribute : Attribute
    {
        public ContentDesignerAttribute(string name, string workspace)
        {
            this.Name = name;
            this.Workspace = workspace;
        }

        public string Name { get; set; }
        public string Workspace { get; set; }
    }
}
