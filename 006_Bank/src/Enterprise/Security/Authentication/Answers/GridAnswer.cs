/*
 * Answer under the root name "grid" whose single Answer string is tagged with DataText rather than
 * DataProperty or DataAttribute.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.Security.Authentication.Answers
{
    [DataRoot("grid")]
    [DataContract(Name = "GridAnswer", Namespace = "urn:enterprise:security:authentication:answer")]
    public class GridAnswer : ChallengeAnswer
    {
        [DataMember, DataText("answer", DataSetType.In)]
        public string Answer
        {
            get;
            set;
        }
    }
}
