/*
 * Reports e-statement enrollment state: a nonce, whether enrollment is allowed, whether it is
 * enrolled, and when terms were accepted. That timestamp is null when no value is present. There
 * is no DataContract, so only the Enterprise attributes map these members.
 */
using System;
using Enterprise.Serialization;

namespace Bank.Online.Accounts.Statements
{
    [DataRoot("profile")]
    public class EStatementEnrollmentProfile
    {
        [DataProperty("nonce", DataSetType.Read)]
        public string Nonce { get; protected internal set; }

        [DataAttribute("allowed", DataSetType.Read)]
        public bool IsAllowed { get; protected internal set; }

        [DataProperty("enrolled", DataSetType.Read)]
        public bool IsEnrolled { get; protected internal set; }

        [DataProperty("terms_accepted", DataSetType.Read)]
        public DateTime? TermsAcceptedDateTime { get; protected internal set; }

    }
}
