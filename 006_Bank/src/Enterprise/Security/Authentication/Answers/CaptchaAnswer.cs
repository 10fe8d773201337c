/*
 * Answer under the root name "captcha" that pairs a Challenge string with an Answer string, both
 * tagged with DataProperty and left unchecked.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("captcha")]
    [DataContract(Name = "CaptchaAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class CaptchaAnswer : ChallengeAnswer
    {
        [DataMember, DataProperty("challenge", DataSetType.In, DataSetType.Explicit)]
        public string Challenge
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
