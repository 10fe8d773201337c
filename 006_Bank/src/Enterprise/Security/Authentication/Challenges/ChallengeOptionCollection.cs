/*
 * A list of ChallengeOption serialized under "options". It has the usual list constructors and a +
 * operator that adds one option at a time, even when starting from null.
 */
namespace Enterprise.Security.Authentication.Challenges
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Serialization;

    [CollectionDataContract(Namespace = "http://schemas.sytador.example/enterprise/authentication/challenge", Name = "ChallengeOptionCollection", ItemName = "ChallengeOption")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    [DataRoot("options")]
    public class ChallengeOptionCollection : System.Collections.Generic.List<ChallengeOption>
    {
        public ChallengeOptionCollection() : base() { }


        public ChallengeOptionCollection(int capacity) : base(capacity) { }


        public ChallengeOptionCollection(IEnumerable<ChallengeOption> collection) : base(collection) { }


        /// <summary>
        /// A null right side returns the left side unchanged, even when left is null. A null left
        /// side is replaced by a fresh list first. The list is changed in place, so x += o changes
        /// the list x already pointed to.
        /// </summary>
        public static ChallengeOptionCollection operator +(
            ChallengeOptionCollection left,
            ChallengeOption right)
        {
            if (right == null) 
                return left;
            if (left == null) 
                left = new ChallengeOptionCollection();
            left.Add(right);
            return left;
        }
    }
}
