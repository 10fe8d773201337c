/*
 * Answer under the root name "agreement" carrying only a UserAgreementDecision, the same type
 * AccessDelegationAnswer uses.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("agreement")]
    [DataContract(Name = "UserAgreementAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class UserAgreementAnswer : ChallengeAnswer
    {        
        [DataMember, DataAttribute("decision", DataSetType.In)]
        public Enum<UserAgreementDecision> Decision
        {
            get;
            set;
        }
    }
}
