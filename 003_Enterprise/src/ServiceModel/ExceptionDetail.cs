/*
 * Serializable snapshot of an exception for service responses. The constructors set status 500
 * and, only when the static IncludeExceptionDetail switch or the forcePopulation argument is true,
 * copy the exception's message, type name and stack trace, repeating this for each inner exception
 * to build a nested chain. Success reads false whatever is assigned to it.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Namespace = "urn:enterprise:servicemodel", Name = "ExceptionDetail")]
    [DataRoot("exception")]
    public class ExceptionDetail : IExceptionDetail
    {
        public ExceptionDetail()
        {
            StatusCode = ResponseCode.InternalServerError;
        }
        public ExceptionDetail(string reason, Exception exception)
            : this(reason, exception, false)
        {
        }
        public ExceptionDetail(string reason, Exception exception, bool forcePopulation)
        {
            StatusCode = ResponseCode.InternalServerError;

            // With a null exception the object keeps only its 500 code; the reason is dropped as
            // well.
            if (exception == null)
            {
                return;
            }

            Message = reason;

            // The non-short-circuit | evaluates both operands and either one enables the copy;
            // otherwise only the reason is kept and type, message and stack trace stay null.
            if (IncludeExceptionDetail | forcePopulation)
            {
                ExceptionMessage = exception.Message;
                TypeName = exception.GetType().FullName;
                StackTrace = exception.StackTrace;

                if (exception.InnerException != null)
                {
                    // Recursion passes an empty reason and the same forcePopulation, so an
                    // exception with two nested inner exceptions yields three linked
                    // ExceptionDetail objects, each at 500.
                    InnerException = new ExceptionDetail(string.Empty, exception.InnerException, forcePopulation);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Process-wide and separate from Fault.IncludeExceptionDetail; setting one does not change
        /// the other.
        /// </summary>
        public static bool IncludeExceptionDetail { get; set; }

        [DataMember]
        [DataAttribute("success", DataSetType.Content)]
        [XmlAttribute("success")]
        public bool Success
        {
            get
            {
                return false;
            }
            // Assignments are discarded, so a deserialized success value cannot change the fixed
            // false.
            set
            {
            }
        }
        [DataMember]
        [DataAttribute("statusCode", DataSetType.Content)]
        [XmlAttribute("statusCode")]
        public decimal StatusCode { get; set; }

        [DataMember]
        [DataProperty("message", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("message")]
        public string Message { get; set; }

        [DataMember]
        [DataProperty("helpLink", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("helpLink")]
        public string HelpLink { get; set; }

        [DataMember]
        [DataProperty("innerException", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("innerException")]
        public ExceptionDetail InnerException { get; set; }

        [DataMember]
        [DataProperty("type", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("type")]
        public string TypeName { get; set; }

        [DataMember]
        [DataProperty("exceptionMessage", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("exceptionMessage")]
        public string ExceptionMessage { get; set; }

        [DataMember]
        [DataProperty("stackTrace", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("stackTrace")]
        public string StackTrace { get; set; }
        #endregion
    }
}
