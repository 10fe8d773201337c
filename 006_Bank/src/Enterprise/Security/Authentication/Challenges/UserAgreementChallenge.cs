/*
 * Challenge under the root name "agreement" carrying a uri, a title and a summary, all as plain
 * strings tagged with DataProperty.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    [DataRoot("agreement")]
    [DataContract(Name = "UserAgreementChallenge", Namespace = "urn:enterprise:security:authentication:challenge")]
    public class UserAgreementChallenge : Challenge
    {
        /// <summary>
        /// Sets the inherited IsRequired to true for every new instance, so this challenge starts
        /// out required.
        /// </summary>
        public UserAgreementChallenge()
        {
            IsRequired = true;
        }

        [DataMember, DataProperty("uri", DataSetType.In, DataSetType.Explicit)]
        public string Uri
        {
            get; set;
        }

        [DataMember, DataProperty("title", DataSetType.In, DataSetType.Explicit)]
        public string Title
        {
            get; set;
        }

        [DataMember, DataProperty("summary", DataSetType.In, DataSetType.Explicit)]
        public string Summary
        {
            get; set;
        }
    }
}
