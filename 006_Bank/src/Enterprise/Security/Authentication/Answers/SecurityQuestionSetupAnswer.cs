/*
 * Answer under the root name "questionSetup", the same root name SecurityQuestionSetupChallenge
 * uses, carrying a list of AvailableQuestionSetup entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("questionSetup")]
    [DataContract(Name = "SecurityQuestionSetupAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class SecurityQuestionSetupAnswer : ChallengeAnswer
    {
        /// <summary>
        /// Questions starts empty, and its private setter means entries are added to this list
        /// rather than a new list being assigned.
        /// </summary>
        public SecurityQuestionSetupAnswer()
        {
            Questions = new List<AvailableQuestionSetup>();
        }

        [DataMember, DataList("question", DataSetType.In, DataSetType.Explicit)]
        public List<AvailableQuestionSetup> Questions
        {
            get;
            private set;
        }
    }
}
