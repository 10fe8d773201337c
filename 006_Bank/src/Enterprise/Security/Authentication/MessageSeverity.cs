using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    using Enterprise;

    [DataContract(Name = "MessageSeverity", Namespace = "urn:enterprise:security:authentication")]
    public enum MessageSeverity
    {
        /// <summary>
        /// None is -1, Informational is 0 and Critical is 3. The values rise in declaration order.
        /// </summary>
        [EnumMember] None = -1,
        [EnumMember] Informational = 0,
        [EnumMember] Warning,
        [EnumMember] Error,
        [EnumMember] Critical
    }
}
