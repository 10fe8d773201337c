/*
 * Answer under the root name "otp": an answer string together with a ChallengeContactMechanism and
 * a ChallengeContactMethod, both types from the Challenges namespace.
 */
using System.Runtime.Serialization;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("otp")]
    [DataContract(Name = "OneTimePasswordAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class OneTimePasswordAnswer : ChallengeAnswer
    {
        /// <summary>
        /// Null until set; no default mechanism is created.
        /// </summary>
        [DataMember, DataProperty("contact", DataSetType.In, DataSetType.Explicit)]
        public ChallengeContactMechanism Contact
        {
            get;
            set;
        }

        [DataMember, DataAttribute("method", DataSetType.In)]
        public Enum<ChallengeContactMethod> Method
        {
            get;
            set;
        }

        [DataMember, DataProperty("answer", DataSetType.In, DataSetType.Explicit)]
        public string Answer
        {
            get;
            set;
        }
    }
}
