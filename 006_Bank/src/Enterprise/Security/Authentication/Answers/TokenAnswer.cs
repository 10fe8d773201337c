/*
 * Answer under the root name "token" that holds a DataText reply in Answer alongside a Skip flag.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{    
    [DataRoot("token")]
    [DataContract(Name = "TokenAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class TokenAnswer : ChallengeAnswer
    {
        /// <summary>
        /// A plain bool, so it reads false unless set, unlike the nullable AllowSkip on
        /// TokenChallenge.
        /// </summary>
        [DataMember, DataAttribute("skip", DataSetType.In)]
        public bool Skip
        {
            get;
            set;
        }

        [DataMember, DataText("answer", DataSetType.In)]
        public string Answer
        {
            get;
            set;
        }
    }
}
