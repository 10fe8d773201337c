/*
 * Challenge under the root name "questionSetup" that offers a list of AvailableChallengeQuestion
 * entries together with a MustProvide count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    [DataRoot("questionSetup")]
    [DataContract(Name = "SecurityQuestionSetupChallenge", Namespace = "urn:enterprise:security:authentication:challenge")]
    public class SecurityQuestionSetupChallenge : Challenge
    {
        /// <summary>
        /// Questions starts empty and, having a private setter, is filled in place.
        /// </summary>
        public SecurityQuestionSetupChallenge()
        {
            Questions = new List<AvailableChallengeQuestion>();
        }

        /// <summary>
        /// A plain int, so it reads 0 until set; nothing in this class compares it with
        /// Questions.Count.
        /// </summary>
        [DataMember, DataAttribute("must_provide", DataSetType.In)]
		public int MustProvide
		{
            get; set;
		}

        [DataMember, DataList("question", DataSetType.In, DataSetType.Explicit)]
        public List<AvailableChallengeQuestion> Questions
        {
            get;
            private set;
        }
    }
}
