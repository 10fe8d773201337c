using Enterprise.Serialization;
using System;
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// API credentials.
    /// </summary>
    [DataRoot("credentials")]
    [DataContract(Name="ApiCredentials", Namespace="urn:enterprise:security:authentication")]
    public class ApiCredentials
    {
        /// <summary>
        /// Parameters is created here because its setter is private and callers can only add to it.
        /// </summary>
        public ApiCredentials()
        {
            Parameters = new ParametersDictionary();
        }

        /// <summary>
        /// Principal name.
        /// </summary>
        [DataMember]
        [DataAttribute("principal", DataSetType.Optional)]
        public string PrincipalName
        {
            get;
            set;
        }

        /// <summary>
        /// Password of the credential.
        /// </summary>
        [DataMember]
        [DataAttribute("password", DataSetType.Optional)]
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Domain of the principal matching.
        /// </summary>
        [DataMember]
        [DataAttribute("domain", DataSetType.Optional)]
        public string Domain
        {
            get;
            set;
        }

        /// <summary>
        /// Signature providing the message verification.
        /// </summary>
        [DataMember]
        [DataAttribute("signature", DataSetType.Optional)]
        public string Signature
        {
            // Signature, SignatureMethod, Nonce and Timestamp are carried as plain values. No
            // checking is done in this class.
            get;
            set;
        }

        /// <summary>
        /// Signature method being provided.
        /// </summary>
        [DataMember]
        [DataAttribute("signature_method", DataSetType.Optional)]
        public string SignatureMethod
        {
            get;
            set;
        }

        /// <summary>
        /// The authentication scheme.
        /// </summary>
        [DataMember]
        [DataAttribute("authentication_mode", DataSetType.Optional)]
        public string AuthenticationMode
        {
            get;
            set;
        }

        /// <summary>
        /// The authentication version containing the key.
        /// </summary>
        [DataMember]
        [DataAttribute("authentication_version", DataSetType.Optional)]
        public string AuthenticationVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Callback function for the request.
        /// </summary>
        [DataMember]
        [DataAttribute("authentication_callback", DataSetType.Optional)]
        public string AuthenticationCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Random nonce seed for the request.
        /// </summary>
        [DataMember]
        [DataAttribute("nonce", DataSetType.Optional)]
        public string Nonce
        {
            get;
            set;
        }

        /// <summary>
        /// Request state.
        /// </summary>
        [DataMember]
        [DataAttribute("request_state", DataSetType.Optional)]
        public string RequestState
        {
            get;
            set;
        }

        /// <summary>
        /// Timestamp of requested signature generation.
        /// </summary>
        [DataMember]
        [DataAttribute("timestamp", DataSetType.Optional)]
        public DateTime? Timestamp
        {
            // Nullable so an absent timestamp stays distinct from DateTime.MinValue.
            get;
            set;
        }

        /// <summary>
        /// Collection of additional parameters.
        /// </summary>
        [DataMember]
        [DataProperty("parameters", DataSetType.Optional, DataSetType.Null)]
        public ParametersDictionary Parameters
        {
            get;
            private set;
        }
    }
}
