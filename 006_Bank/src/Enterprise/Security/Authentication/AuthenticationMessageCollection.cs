/*
 * A serializable list of authentication messages that a single message converts into implicitly
 * and that takes more messages through the + operator, so code can build up a response's messages
 * one at a time.
 */
using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// A collection of authentication messages usually related to a system response.
    /// </summary>
    [DataRoot("messages")]
    [CollectionDataContract(Name = "AuthenticationMessageCollection", ItemName = "Message", Namespace = "urn:enterprise:security:authentication")]
    public class AuthenticationMessageCollection : List<AuthenticationMessage>
    {
        public AuthenticationMessageCollection()
        {
        }

        public AuthenticationMessageCollection(int capacity)
            : base(capacity)
        {
        }

        public AuthenticationMessageCollection(IEnumerable<AuthenticationMessage> collection)
            : base(collection)
        {

        }

        /// <summary>
        /// A null message gives a null collection, not an empty one, so the target of the
        /// conversion can end up null.
        /// </summary>
        public static implicit operator AuthenticationMessageCollection(AuthenticationMessage right)
        {
            if (right == null)
                return null;

            return new AuthenticationMessageCollection()
            {
                right
            };
        }

        /// <summary>
        /// Appends to left in place and returns that same instance, so `messages + m` also changes
        /// messages; a null right returns left untouched, even when left is null, and a null left
        /// is replaced by a new collection first.
        /// </summary>
        public static AuthenticationMessageCollection operator +(AuthenticationMessageCollection left, AuthenticationMessage right)
        {
            if (right == null)
                return left;

            if (left == null)
                left = new AuthenticationMessageCollection();

            left.Add(right);
            return left;
        }
    }
}
