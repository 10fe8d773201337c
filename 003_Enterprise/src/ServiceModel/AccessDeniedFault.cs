/*
 * Data-only fault record for a denied request: a message, a help link, the failing exception's
 * type name, message and stack trace, and one nested ExceptionDetail for its inner exception;
 * nothing here fills the values, so callers set each property.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Namespace = "urn:enterprise:servicemodel", Name = "AccessDeniedFault")]
    public class AccessDeniedFault : IExceptionDetail
    {
        [DataProperty("message", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("message")]
        public string Message { get; set; }

        [DataProperty("helpLink", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("helpLink")]
        public string HelpLink { get; set; }

        /// <summary>
        /// Only one level is typed here; any deeper inner exceptions hang off the ExceptionDetail
        /// chain through its own InnerException.
        /// </summary>
        [DataProperty("innerException", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("innerException")]
        public ExceptionDetail InnerException { get; set; }

        [DataProperty("type", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("type")]
        public string TypeName { get; set; }

        [DataProperty("exceptionMessage", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("exceptionMessage")]
        public string ExceptionMessage { get; set; }

        [DataProperty("stackTrace", DataSetType.Content, DataSetType.Inherit)]
        [XmlElement("stackTrace")]
        public string StackTrace { get; set; }
    }
}
