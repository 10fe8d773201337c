using Enterprise.Serialization;
using Enterprise.Security.Sessions;
using Enterprise.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// Authentication response.
    /// </summary>
    [DataRoot("authentication")]
    [DataContract(Name = "AuthenticationResponse", Namespace = "urn:enterprise:security:authentication")]
    public class AuthenticationResponse : Ack
    {
        /// <summary>
        /// The collections start empty rather than null so callers can add to them at once.
        /// Deserialization may still set them to null when absent.
        /// </summary>
        public AuthenticationResponse()
        {
            this.Challenges = new ChallengeCollection();
            Messages = new AuthenticationMessageCollection();
            SecurityTokens = new SecurityTokenCollection();
        }

        /// <summary>
        /// Authentication result.
        /// </summary>
        [DataMember]
        [DataProperty("result", DataSetType.Optional, DataSetType.Null)]
        public Enum<AuthenticationResult> Result
        {
            get;
            set;
        }

        /// <summary>
		/// Session token.
        /// </summary>
        [DataMember]
        [DataProperty("token", DataSetType.Optional, DataSetType.Null)]
		public SessionToken SessionToken
		{
			get;
			set;
		}

        /// <summary>
        /// Unique device token.
        /// </summary>
        [DataMember]
        [DataProperty("device", DataSetType.Optional, DataSetType.Null)]
        public DeviceToken DeviceToken
        {
            // The device token is returned here. A client can store it and send it back inside
            // DeviceProfile.Token.
            get;
            set;
        }

        /// <summary>
        /// Sequence token for the device.
        /// </summary>
        [DataMember]
        [DataProperty("sequence", DataSetType.Optional, DataSetType.Null)]
        public SecurityToken Sequence
        {
            get;
            set;
        }

		/// <summary>
		/// Callback value for authentication reentry.
		/// </summary>
        [DataMember]
        [DataAttribute("callback", DataSetType.Optional)]
        public string Callback
        {
            // Callback is an attribute and not a child element, like the other plain strings in
            // these contracts.
            get;
            set;
        }

        /// <summary>
        /// Security tokens for multi-layer authentication support.
        /// </summary>
        [DataMember]
        [DataProperty("security_tokens", DataSetType.Optional, DataSetType.Null)]
        public SecurityTokenCollection SecurityTokens
        {
            get;
            set;
        }

		/// <summary>
		/// Collection of challenges returned when the request requires additional form stream challenges.
		/// </summary>
		[DataMember]
		[DataProperty("challenges", DataSetType.Optional, DataSetType.Null)]
        public ChallengeCollection Challenges
		{
			get;
			set;
		}

        /// <summary>
        /// Collection of messages.
        /// </summary>
        [DataMember]
        [DataProperty("messages", DataSetType.Optional, DataSetType.Null)]
        public AuthenticationMessageCollection Messages
        {
            get;
            set;
        }
    }
}
