using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System;
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// The fault returned when the authentication request is rejected or does not pass authentication.
    /// </summary>
    [DataRoot("exception")]
    [DataContract(Name = "AuthenticationFault", Namespace = "urn:enterprise:security:authentication")]
    public class AuthenticationFault : IExceptionDetail
    {
        #region Properties

        /// <summary>
        /// Authentication result.
        /// </summary>
        [DataMember]
        [DataProperty("result", DataSetType.Optional, DataSetType.Null)]
        public Enum<AuthenticationResult> Result
        {
            // Result is wrapped in Enum<AuthenticationResult> rather than the bare enum. Its
            // behaviour when absent depends on that wrapper.
            get;
            set;
        }

        /// <summary>
        /// Detailed error message.
        /// </summary>
        [DataMember]
        [DataProperty("message", DataSetType.Optional, DataSetType.Null)]
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// URL providing additional help and information.
        /// </summary>
        [DataMember]
        [DataProperty("helpLink", DataSetType.Optional, DataSetType.Null)]
        public string HelpLink
        {
            get;
            set;
        }

        /// <summary>
        /// Optional inner exception details.
        /// </summary>
        [DataMember]
        [DataProperty("innerException", DataSetType.Optional, DataSetType.Null)]
        public ExceptionDetail InnerException
        {
            // Unlike the others, this is an ExceptionDetail rather than a string. It can nest
            // further exception details.
            get;
            set;
        }

        /// <summary>
        /// Optional type name of the exception.
        /// </summary>
        [DataMember]
        [DataProperty("typeName", DataSetType.Optional, DataSetType.Null)]
        public string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Optional error message.
        /// </summary>
        [DataMember]
        [DataProperty("exceptionMessage", DataSetType.Optional, DataSetType.Null)]
        public string ExceptionMessage
        {
            // Kept separate from Message, so a fault can carry both a text for the user and the
            // raw exception text.
            get;
            set;
        }

        /// <summary>
        /// Optional stack trace.
        /// </summary>
        [DataMember]
        [DataProperty("stackTrace", DataSetType.Optional, DataSetType.Null)]
        public string StackTrace
        {
            get;
            set;
        }

        #endregion
    }
}
