/*
 * A request for another challenge. It adds an optional flag to force a fresh challenge and a
 * single string of acceptable types.
 */
namespace Enterprise.Security.Authentication
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    /// <summary>
    /// A user's request to be sent an additional challenge.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    [DataRoot("sequenceChallenge")]
    [DataContract(Namespace = "urn:enterprise:security:authentication", Name = "SequenceChallengeRequest")]
    public class SequenceChallengeRequest : AuthenticationRequest
    {
        /// <summary>
        /// Null means the flag was not given, which is different from an explicit false.
        /// </summary>
        [DataMember]
        [DataAttribute("force_new_challenge")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public bool? ForceNewChallenge { get; set; }


        /// <summary>
        /// AcceptTypes is one string, not an array, so any separator format is decided by the code
        /// that reads it.
        /// </summary>
        [DataMember]
        [DataProperty("accept_types")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public string AcceptTypes { get; set; }
    }
}
