/*
 * Answer under the root name "credentials", holding nine values: a response-to value, type,
 * subject, verify, method, key, tag, key code and an acceptance flag. Every member is tagged as a
 * DataAttribute, and none is checked or combined in this class.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("credentials")]
    [DataContract(Name = "CredentialsAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class CredentialsAnswer : ChallengeAnswer
    {
        [DataMember, DataAttribute("response_to", DataSetType.In)]
        public string ResponseTo
        {
            get;
            set;
        }

        [DataMember, DataAttribute("type", DataSetType.In)]
        public string Type
        {
            get;
            set;
        }

        [DataMember, DataAttribute("subject", DataSetType.In)]
        public string Subject
        {
            get;
            set;
        }

        [DataMember, DataAttribute("verify", DataSetType.In)]
        public string Verify
        {
            get;
            set;
        }

        [DataMember, DataAttribute("method", DataSetType.In)]
        public string Method
        {
            get;
            set;
        }

        [DataMember, DataAttribute("key", DataSetType.In)]
        public string Key
        {
            get;
            set;
        }

        [DataMember, DataAttribute("tag", DataSetType.In)]
        public string Tag
        {
            get;
            set;
        }

        [DataMember, DataAttribute("key_code", DataSetType.In)]
        public string KeyCode
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an answer that says nothing about acceptance keeps null, which is distinct
        /// from an explicit false. Its attribute name is "accept", not the property name.
        /// </summary>
        [DataMember, DataAttribute("accept", DataSetType.In)]
        public bool? Accepted
        {
            get;
            set;
        }
    }
}
