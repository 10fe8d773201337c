/*
 * Pairs a numeric id with a question's text. Unlike the challenge types, it does not derive from
 * Challenge.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [DataContract(Namespace = "urn:enterprise:security:authentication:challenge", Name = "AvailableChallengeQuestion")]
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Question")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", MessageId = "Question")]
    [DataRoot("question")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "Question")]
    public class AvailableChallengeQuestion
    {
        /// <summary>
        /// The id is written as an attribute of the "question" element, and the question itself is
        /// that element's text content.
        /// </summary>
        [DataMember]
        [DataAttribute("id")]
        public long Id { get; set; }


        [DataMember]
        [DataText("question")]
        public string Question { get; set; }
    }
}
