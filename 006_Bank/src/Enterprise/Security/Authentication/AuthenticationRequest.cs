using Enterprise.Serialization;
using Enterprise.Security.Sessions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Enterprise.Security.Authentication
{
	/// <summary>
	/// Authentication request used to validate a user and gain access to the system.
	/// </summary>
    [DataRoot("authentication")]
	[DataContract(Name="AuthenticationRequest", Namespace="urn:enterprise:security:authentication")]
	public class AuthenticationRequest
	{
        /// <summary>
        /// The user domain.
        /// </summary>
        [DataMember]
        [DataAttribute("domain", DataSetType.Optional)]
        public string Domain
        {
            get;
            set;
        }

        /// <summary>
        /// The user channel.
        /// </summary>
        [DataMember]
        [DataAttribute("channel", DataSetType.Optional)]
        public string Channel
        {
            get;
            set;
        }

		/// <summary>
		/// Culture being requested.
		/// </summary>
        [DataMember]
        [DataAttribute("culture", DataSetType.Optional)]
		public string Culture
		{
			get;
			set;
		}

		/// <summary>
		/// Session token.
		/// </summary>
        [DataMember]
        [DataProperty("session_token", DataSetType.Optional, DataSetType.Null)]
        public SessionToken SessionToken
        {
            // Requests may authenticate by session token, user credentials, API credentials or
            // challenge answers. Every part is optional and null when absent.
            get;
            set;
        }

		/// <summary>
		/// Device profile.
		/// </summary>
		[DataMember]
		[DataProperty("device", DataSetType.Optional, DataSetType.Null)]
		public DeviceProfile Device
		{
			get;
			set;
		}

		/// <summary>
		/// Sequence token when required by the device security profile.
		/// </summary>
		[DataMember]
		[DataProperty("sequence", DataSetType.Optional, DataSetType.Null)]
		public SecurityToken Sequence
		{
			// Sequence is a single SecurityToken, kept apart from the SecurityTokens collection
			// below.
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
        /// User credentials used for authentication.
		/// </summary>
		[DataMember]
		[DataProperty("user", DataSetType.Optional, DataSetType.Null)]
        public UserCredentials User
        {
            get;
            set;
        }

		/// <summary>
		/// API credentials.
		/// </summary>
		[DataMember]
		[DataProperty("api", DataSetType.Optional, DataSetType.Null)]
		public ApiCredentials Api
		{
			get;
			set;
		}

		/// <summary>
		/// Response answers for challenges.
		/// </summary>
		[DataMember]
		[DataProperty("answers", DataSetType.Optional, DataSetType.Null)]
		public ChallengeAnswerCollection Answers
		{
			// Each answer's Id refers back to the Id of a challenge from an earlier response.
			get;
			set;
		}
    }
}
