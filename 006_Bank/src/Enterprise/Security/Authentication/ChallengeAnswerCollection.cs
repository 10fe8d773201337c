/*
 * A serializable list of challenge answers that a single answer converts into implicitly and that
 * grows through the + operator, so a request's answers can be gathered one at a time.
 */
using Enterprise.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Enterprise.Security.Authentication
{
    /// <summary>
    /// An input stream containing form data typically used in a challenge-response authentication scenario.
    /// </summary>
    [DataRoot("answers")]
    [CollectionDataContract(Name="ChallengeAnswerCollection", Namespace="urn:enterprise:security:authentication")]
    public class ChallengeAnswerCollection : List<ChallengeAnswer>
    {
        public ChallengeAnswerCollection()
        {
        }

        public ChallengeAnswerCollection(int capacity)
            : base(capacity)
        {
        }

        public ChallengeAnswerCollection(IEnumerable<ChallengeAnswer> collection)
            : base(collection)
        {

        }

        /// <summary>
        /// A null answer converts to a null collection rather than an empty one.
        /// </summary>
        public static implicit operator ChallengeAnswerCollection(ChallengeAnswer right)
        {
            if (right == null)
                return null;

            return new ChallengeAnswerCollection()
            {
                right
            };
        }

        /// <summary>
        /// Adds right to left in place and returns the same instance, so the left operand is
        /// changed too; a null right returns left as is, even if null, and a null left starts a new
        /// collection.
        /// </summary>
        public static ChallengeAnswerCollection operator +(ChallengeAnswerCollection left, ChallengeAnswer right)
        {
            if (right == null)
                return left;

            if (left == null)
                left = new ChallengeAnswerCollection();

            left.Add(right);
            return left;
        }
    }
}
