/*
 * Carries the outcome of a service call: a decimal status code, an optional message and a list of
 * request errors, with Ack<T> adding a typed payload. Success is not stored; it is computed from
 * StatusCode, and assigning it rewrites the code only when the requested outcome disagrees with
 * the current one. Copy, Create and CreateFrom move code, message and errors from any IAck into a
 * new or existing object, copying the error list into a fresh RequestErrorCollection so adding to
 * one list later does not show in the other.
 */
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Namespace = "urn:enterprise:entities", Name = "Ack")]
    [DataRoot("response")]
    public class Ack : IAck
    {
        /// <summary>
        /// Defaults to 200, so a parameterless Ack reads as successful until a code is set.
        /// </summary>
        private decimal _statusCode = ResponseCode.Success;

        public Ack()
        {
        }
        public Ack(bool success)
        {
            // A bool maps to exactly 200 or 500; any other code or a sub-code needs the decimal
            // constructor.
            this.StatusCode = success ? ResponseCode.Success : ResponseCode.InternalServerError;
        }
        public Ack(decimal statusCode, string message = null)
        {
            this.StatusCode = statusCode;
            this.Message = message;
        }

        #region Properties

        [DataMember]
        [DataAttribute("success", DataSetType.Content)]
        public bool Success
        {
            get
            {
                // Success means the code lies in [200, 300), so 204 or a sub-code such as 200.5
                // counts, while 302 or 404 does not.
                return StatusCode >= ResponseCode.Success && StatusCode < ResponseCode.MultipleChoices;
            }
            // With code 201, Success = true keeps 201 and Success = false turns it into 500; with
            // code 404, Success = true turns it into 200 and Success = false keeps 404.
            set
            {
                if (value)
                {
                    if (StatusCode < ResponseCode.Success || StatusCode > 299)
                    {
                        StatusCode = ResponseCode.Success;
                    }
                }
                else
                {
                    if (StatusCode >= ResponseCode.Success && StatusCode < ResponseCode.MultipleChoices)
                    {
                        StatusCode = ResponseCode.InternalServerError;
                    }
                }
            }
        }
        [DataMember]
        [DataAttribute("status_code", DataSetType.Content)]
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

        [DataMember]
        [DataProperty("message", DataSetType.Content, DataSetType.Inherit)]
        public string Message { get; set; }

        [DataMember]
        [DataProperty("exceptions", DataSetType.Content, DataSetType.Inherit)]
        public RequestErrorCollection Exceptions { get; set; }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Code and message are copied unconditionally; the error list is copied only when the
        /// source has one, so a destination's existing errors survive when the source's list is
        /// null.
        /// </summary>
        public static void Copy(IAck source, IAck destination)
        {
            destination.StatusCode = source.StatusCode;
            destination.Message = source.Message;

            if (source.Exceptions != null)
            {
                destination.Exceptions = new RequestErrorCollection(source.Exceptions);
            }
        }

        /// <summary>
        /// Builds a fresh T through its parameterless constructor and fills it with Copy, for
        /// example turning any IAck into an AnomalyDictionary.
        /// </summary>
        public static T Create<T>(IAck source)
            where T: IAck, new()
        {
            T result = new T();
            Copy(source, result);
            return result;
        }

        #endregion
    }

    [DataContract(Namespace = "urn:enterprise:entities")]
    [DataRoot("response")]
    public class Ack<T> : Ack
    {
        public Ack()
        {
        }
        public Ack(bool success)
            : base(success)
        {
        }
        public Ack(bool success, T data)
            : base(success)
        {
            Data = data;
        }
        /// <summary>
        /// These overloads take the code as int, so they cannot express a sub-code such as 404.1;
        /// the base class's decimal constructor can.
        /// </summary>
        public Ack(int statusCode, string message = null)
            : base((decimal)statusCode, message)
        {
        }
        public Ack(int statusCode, T data, string message = null)
            : base((decimal)statusCode, message)
        {
            Data = data;
        }

        #region Properties

        [DataMember]
        [DataProperty("data", DataSetType.Content, DataSetType.Inherit)]
        public T Data { get; set; }

        #endregion

        #region Utility Methods

        /// <summary>
        /// A non-null message replaces the source's; Data is not read from the source and stays at
        /// its default.
        /// </summary>
        public static Ack<T> CreateFrom(IAck source, string message = null)
        {
            Ack<T> ack = new Ack<T>()
            {
                StatusCode = source.StatusCode,
                Message = message ?? source.Message
            };

            if (source.Exceptions != null)
            {
                ack.Exceptions = new RequestErrorCollection(source.Exceptions);
            }
            return ack;
        }
        public static Ack<T> CreateFrom(IAck source, T data, string message = null)
        {
            Ack<T> ack = new Ack<T>()
            {
                StatusCode = source.StatusCode,
                Message = message ?? source.Message,
                Data = data
            };

            if (source.Exceptions != null)
            {
                ack.Exceptions = new RequestErrorCollection(source.Exceptions);
            }
            return ack;
        }

        #endregion
    }
}
