/*
 * Answer under the root name "question" holding the reply as one string tagged with DataText.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
	[DataRoot("question")]
    [DataContract(Name = "SecurityQuestionAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class SecurityQuestionAnswer : ChallengeAnswer
    {
        [DataMember, DataText("answer", DataSetType.In)]
        public string Answer
        {
            get;
            set;
        }
    }
}
