/*
 * Exception for failures blamed on the client's request, carrying a status code that defaults to
 * 400, a response message kept apart from Exception.Message, and an optional list of request
 * errors.
 */
using System;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    public class ClientResponseException : Exception
    {
        private decimal _statusCode = ResponseCode.BadRequest;

        public ClientResponseException()
            : base()
        {
        }
        public ClientResponseException(string message)
            : base(message)
        {
        }
        public ClientResponseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #region Properties

        /// <summary>
        /// Any decimal is accepted, including sub-codes and values outside the 4xx range; nothing
        /// checks it.
        /// </summary>
        public decimal StatusCode
        {
            get
            {
                return _statusCode;
            }
            set
            {
                _statusCode = value;
            }
        }
        public string ResponseMessage { get; set; }
        public RequestErrorCollection Exceptions { get; set; }

        #endregion
    }
}
