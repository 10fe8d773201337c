/*
 * Request to enroll in debit card management, serialized as "enroll". It carries a nonce, an
 * OptInDecision held in the Enterprise Enum<> wrapper, and the restrictions to apply by default.
 */
using Bank.Online.Enrollment;
using Enterprise;
using Enterprise.Serialization;
using System.Runtime.Serialization;

namespace Bank.Online.DebitCards
{
    [DataRoot("enroll")]
    [DataContract(Name = "DebitCardManagementEnrollmentRequest", Namespace = "urn:bank:online:debitcards")]
    public class DebitCardManagementEnrollmentRequest
    {
        [DataAttribute("nonce", DataSetType.Key)]
        public string Nonce { get; set; }

        [DataAttribute("decision", DataSetType.Key)]
        public Enum<OptInDecision> Decision { get; set; }

        [DataProperty("default_restrictions", DataSetType.Key)]
        public DebitCardRestrictions DefaultRestrictions { get; set; }
    }
}
