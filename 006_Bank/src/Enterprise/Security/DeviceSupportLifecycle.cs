/*
 * Support levels spaced by 100 and rising from Full (0, the default) to EndOfLife (300), so
 * numeric comparisons order them.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security
{
    using Enterprise;

    [DataContract(Name = "DeviceSupportLifecycle", Namespace = "urn:enterprise:security")]
    public enum DeviceSupportLifecycle
    {
        [EnumMember] Full = 0,
        [EnumMember] Limited = 100,
        [EnumMember] NotSupported = 200,
        [EnumMember] EndOfLife = 300,
    }
}
