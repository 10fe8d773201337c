/*
 * Challenge delivery methods: MechanismDefault is 0 and the default, then text, rich text and
 * voice message as 1, 2 and 3.
 */
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication.Challenges
{
    using Enterprise;

    [DataContract(Name = "ChallengeContactMethod", Namespace = "urn:enterprise:security:authentication:challenge")]
    public enum ChallengeContactMethod
    {
        [EnumMember] MechanismDefault = 0,
        [EnumMember] TextMessage,
        [EnumMember] RichTextMessage,
        [EnumMember] VoiceMessage
    }
}
