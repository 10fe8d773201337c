using Enterprise.Serialization;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// An authentication message.
    /// </summary>
    [DataContract(Name="AuthenticationMessage", Namespace="urn:enterprise:security:authentication")]
    public class AuthenticationMessage
    {
        /// <summary>
        /// The message severity.
        /// </summary>
        [DataMember]
        [DataAttribute("severity", DataSetType.Optional)]
        public MessageSeverity? Severity
        {
            // Severity is nullable, so an absent attribute reads as null rather than a severity.
            get;
            set;
        }

        /// <summary>
        /// The message.
        /// </summary>
        [DataMember]
        [DataAttribute("message", DataSetType.Optional)]
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// The message type.
        /// </summary>
        [DataMember]
        [DataAttribute("type", DataSetType.Optional)]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// The message subject.
        /// </summary>
        [DataMember]
        [DataAttribute("subject", DataSetType.Optional)]
        public string Subject
        {
            get;
            set;
        }

        /// <summary>
        /// The time the message was effective.
        /// </summary>
        [DataMember]
        [DataAttribute("effective", DataSetType.Optional)]
        public System.DateTime? Effective
        {
            // Both times are nullable, so an absent attribute stays distinct from a zero value.
            get;
            set;
        }

        /// <summary>
        /// The time this message was released in.
        /// </summary>
        [DataMember]
        [DataAttribute("released_in", DataSetType.Optional)]
        public System.TimeSpan? ReleasedIn
        {
            get;
            set;
        }
    }
}
