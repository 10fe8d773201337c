/*
 * Free-form answer under the root name "open": a string-to-string Content dictionary, a response
 * type tagged "type", and an instructions string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("open")]
    [DataContract(Name = "OpenAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class OpenAnswer : ChallengeAnswer
    {
        /// <summary>
        /// Content is never initialized, so it stays null until a dictionary is assigned; check it
        /// before adding keys.
        /// </summary>
        [DataMember, DataProperty("content", DataSetType.In, DataSetType.Explicit)]
		public Dictionary<string, string> Content
        {
            get;
            set;
        }

        [DataMember, DataAttribute("type", DataSetType.In)]
        public string ResponseType
        {
            get;
            set;
        }

        [DataMember, DataProperty("instructions", DataSetType.In, DataSetType.Explicit)]
        public string Instructions
        {
            get;
            set;
        }
    }
}
