/*
 * A dependency locator tied to a reflected member. It exposes a dynamic accessor and get and set
 * delegates for that member.
 */
using System.Reflection;
using Foundation.Discovery;
using Foundation.Reflection;
using Foundation.ServiceModel;

namespace Foundation.Serialization
{
    public interface IDependencyMap : IDependencyLocator
    {
        MemberInfo Member { get; }
        DynamicProperty Accessor { get; }
        GetPropertyFieldDelegate GetMethod { get; }
        SetPropertyFieldDelegate SetMethod { get; }
    }
}
