/*
 * An assembly-level flag, applied at most once per assembly. The parameterless constructor sets
 * its value to true, and the other constructor takes the value from its argument.
 */
using System;

namespace Enterprise
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class IsContentAssemblyAttribute : Attribute
    {
        public IsContentAssemblyAttribute()
        {
            this.IsContentAssembly = true;
        }

        public IsContentAssemblyAttribute(bool containsContent)
        {
            this.IsContentAssembly = containsContent;
        }

        public bool IsContentAssembly { get; set; }
    }
}
