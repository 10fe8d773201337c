/*
 * Answer under the root name "access_delegation", carrying only a decision of the
 * UserAgreementDecision type that UserAgreementAnswer also uses.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("access_delegation")]
    [DataContract(Name = "AccessDelegationAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class AccessDelegationAnswer : ChallengeAnswer
    {
        [DataMember, DataAttribute("decision", DataSetType.In)]
        public Enum<UserAgreementDecision> Decision
        {
            get;
            set;
        }
    }
}
