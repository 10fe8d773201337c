/*
 * Describes single request errors, each tagged with severity, resource, field, code and message,
 * plus a list type that gathers them. The string Add overloads build entries directly, and the
 * implicit conversion and + operators let callers start from one error or from null and keep
 * accumulating.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;

namespace Enterprise.ServiceModel
{
    [DataContract(Namespace = "urn:enterprise:entities", Name = "RequestError")]
    [DataRoot("exception")]
    public class RequestError
    {
        #region Properties

        [DataMember]
        [DataAttribute("severity", DataSetType.Content)]
        public RequestErrorSeverity Severity { get; set; }

        [DataMember]
        [DataAttribute("resource", DataSetType.Content)]
        public string Resource { get; set; }

        [DataMember]
        [DataAttribute("field", DataSetType.Content)]
        public string Field { get; set; }

        [DataMember]
        [DataAttribute("code", DataSetType.Content)]
        public string Code { get; set; }

        [DataMember]
        [DataText("message", DataSetType.Content)]
        public string Message { get; set; }

        #endregion
    }
    [CollectionDataContract(Namespace = "urn:enterprise:entities", Name = "RequestValidation", ItemName="Exception")]
    [DataRoot("validation")]
    [DataEnumeration("exception", DataSetType.Content, DataSetType.Inherit)]
    public class RequestErrorCollection : List<RequestError>
    {
        public RequestErrorCollection()
            : base()
        {
        }
        public RequestErrorCollection(int capacity)
            : base(capacity)
        {
        }
        public RequestErrorCollection(IEnumerable<RequestError> collection)
            : base(collection)
        {
        }

        #region Add Methods

        /// <summary>
        /// The string overloads leave Code null and Severity at the enum's default value.
        /// </summary>
        public void Add(string message)
        {
            Add(null, null, message);
        }
        public void Add(string field, string message)
        {
            Add(null, field, message);
        }
        public void Add(string resource, string field, string message)
        {
            base.Add(new RequestError
            {
                Resource = resource,
                Field = field,
                Message = message
            });
        }

        #endregion

        #region Operators

        /// <summary>
        /// A null error converts to a null collection, not an empty one.
        /// </summary>
        public static implicit operator RequestErrorCollection(RequestError right)
        {
            if (right == null)
            {
                return null;
            }
            return new RequestErrorCollection
            {
                right
            };
        }

        /// <summary>
        /// Mutates and returns left instead of copying it: after c2 = c1 + e, c1 and c2 are the
        /// same list holding e. A null left starts a new list, so errors += e works from null; a
        /// null right returns left unchanged, which may itself be null.
        /// </summary>
        public static RequestErrorCollection operator +(RequestErrorCollection left, RequestError right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new RequestErrorCollection();
            }
            left.Add(right);
            return left;
        }
        /// <summary>
        /// Same null rules as the single-error form, appending every element of right in order.
        /// </summary>
        public static RequestErrorCollection operator +(RequestErrorCollection left, IEnumerable<RequestError> right)
        {
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new RequestErrorCollection();
            }
            left.AddRange(right);
            return left;
        }

        #endregion
    }
}
