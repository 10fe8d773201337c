/*
 * One question and its answer inside SecurityQuestionSetupAnswer.Questions, identified by a long
 * Id. Unlike the answer types beside it, it does not derive from ChallengeAnswer.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("questionSetup")]
    [DataContract(Name = "AvailableQuestionSetup", Namespace = "urn:enterprise:security:authentication:answer")]
    public class AvailableQuestionSetup
    {
        /// <summary>
        /// Non-nullable, so an Id that is never assigned reads as 0.
        /// </summary>
        [DataMember, DataAttribute("id", DataSetType.In)]
        public long Id
        {
            get;
            set;
        }

        [DataMember, DataAttribute("question", DataSetType.In)]
        public string Question
        {
            get;
            set;
        }

        [DataMember, DataAttribute("answer", DataSetType.In)]
        public string Answer
        {
            get;
            set;
        }       
    }
}
