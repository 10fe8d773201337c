/*
 * Describes one dependency member: a DependencyLocator extended with the reflected member, its
 * dynamic accessor and get and set delegates. The constructor and setters are protected internal,
 * so only this assembly or subclasses fill them in.
 */
using System.Reflection;
using Foundation.Discovery;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    /// <summary>Contains information about a dependency member </summary>
    public class DependencyMap : DependencyLocator, IDependencyMap
    {
        protected internal DependencyMap() : base() { }
        public MemberInfo Member { get; protected internal set; }
        public DynamicProperty Accessor { get; protected internal set; }
        public GetPropertyFieldDelegate GetMethod { get; protected internal set; }
        public SetPropertyFieldDelegate SetMethod { get; protected internal set; }
    }
}
