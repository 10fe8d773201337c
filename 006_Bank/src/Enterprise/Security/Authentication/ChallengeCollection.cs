/*
 * Keeps an ordered list of Challenge objects under one "challenges" root and lets a single
 * challenge stand in for a whole list. The implicit conversion wraps one challenge in a new
 * one-item list. The + operator appends to a list, and makes a new list when the left side is
 * null, so a list can be built by adding to null.
 */
namespace Enterprise.Security.Authentication
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;


    /// <summary>
    /// A collection of <c>Challenge</c> objects.
    /// </summary>
    [CollectionDataContract(Namespace = "urn:enterprise:security:authentication", Name = "ChallengeCollection")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    [DataRoot("challenges")]
    public class ChallengeCollection : System.Collections.Generic.List<Challenge>
    {
        public ChallengeCollection()
        {
            return;
        }


        public ChallengeCollection(int capacity) : base(capacity)
        {
            return;
        }


        public ChallengeCollection(System.Collections.Generic.IEnumerable<Challenge> collection)
            : base(collection)
        {
            return;
        }


        public static implicit operator ChallengeCollection(Challenge right)
        {
            // A null challenge converts to a null collection, not an empty one, so check for null
            // after converting.
            if (right == null)
            {
                return null;
            }
            return new ChallengeCollection { right };
        }


        public static ChallengeCollection operator +(ChallengeCollection left, Challenge right)
        {
            // Adding null returns the left side unchanged, so null + null gives null.
            if (right == null)
            {
                return left;
            }
            if (left == null)
            {
                left = new ChallengeCollection();
            }
            // The left list is changed in place and then returned, so every reference to that list
            // sees the new item.
            left.Add(right);
            return left;
        }
    }
}
