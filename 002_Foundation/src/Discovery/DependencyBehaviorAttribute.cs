using System;

namespace Foundation.Discovery
{
    /// <summary>
    /// Notifies the loader of specific behavioral changes that should apply to the implementation
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class DependencyBehaviorAttribute : Attribute
    {
        /// <summary>
        /// Initializes the attribute
        /// </summary>
        /// <param name="instancing"></param>
        public DependencyBehaviorAttribute(DependencyInstancing instancing)
        {
            // AllowMultiple is false, so a class carries at most one instancing value.
            this.Instancing = instancing;
        }

        /// <summary>
        /// The instancing applied to the implementation
        /// </summary>
        public DependencyInstancing Instancing { get; private set; }
    }
}
