/*
 * A Challenge subtype holding one question string, written as the text of a "question" element.
 * AvailableChallengeQuestion uses the same root name and namespace, so only the contract name
 * tells the two apart.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataRoot("question")]
    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "SecurityQuestionChallenge")]
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Question")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", MessageId = "Question")]
    public class SecurityQuestionChallenge : Challenge
    {
        [DataMember]
        [DataText("question")]
        public string Question { get; set; }
    }
}
