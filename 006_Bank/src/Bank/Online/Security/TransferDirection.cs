/*
 * A bit-flag transfer direction: From is 1, To is 2 and Both is their OR, 3, while None (0) means
 * neither.
 */
using System;
using System.Runtime.Serialization;

namespace Bank.Online.Security
{
    using Enterprise;

    [Flags]
    [DataContract(Name = "TransferDirection", Namespace = "urn:bank:online:security")]
    public enum TransferDirection
    {
        [EnumMember] None = 0,
        [EnumMember] From = 1 << 0,
        [EnumMember] To = 1 << 1,
        [EnumMember] Both = From | To
    }
}
