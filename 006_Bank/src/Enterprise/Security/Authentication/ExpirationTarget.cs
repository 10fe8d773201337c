/*
 * Things that can expire, numbered from Password (0) to Application (4), so the zero value is
 * Password.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    [DataContract(Name = "ExpirationTarget", Namespace = "urn:enterprise:security:authentication")]
    public enum ExpirationTarget
    {
        [EnumMember] Password,
        [EnumMember] Account,
        [EnumMember] Session,
        [EnumMember] Device,
        [EnumMember] Application
    }
}
