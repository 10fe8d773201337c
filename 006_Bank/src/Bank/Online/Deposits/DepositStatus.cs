/*
 * Status of a deposit: a typed code and a reference code as attributes, plus a message and a
 * nullable under-system-review flag as child properties.
 */
using Enterprise;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("status")]
    public class DepositStatus
    {
        [DataAttribute("code", DataSetType.Key)]
        public Enum<DepositStatusCode> Code { get; protected internal set; }

        [DataAttribute("reference", DataSetType.Key)]
        public String ReferenceCode { get; protected internal set; }

        [DataProperty("message")]
        public String Message { get; protected internal set; }

        [DataProperty("under_system_review")]
        public Boolean? UnderSystemReview { get; protected internal set; }
    }
}
