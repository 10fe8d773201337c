/*
 * Serializable list of EStatement objects that can be obtained directly from an
 * EStatementSearchResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Accounts.Statements
{
    [DataRoot("estatements")]
    [CollectionDataContract(Name = "EStatementCollection", Namespace = "urn:bank:accounts:statements")]
    public class EStatementCollection : List<EStatement>
    {
        public EStatementCollection() { }
        public EStatementCollection(int capacity) : base(capacity) { }
        public EStatementCollection(IEnumerable<EStatement> collection) : base(collection) { }

        /// <summary>
        /// Checks right for null and Success directly. Casting to object makes the null test a
        /// plain reference comparison that bypasses any overloaded == on the response type. A null
        /// or failed response goes to Responses.BuildException.
        /// </summary>
        public static implicit operator EStatementCollection(EStatementSearchResponse right)
        {
            if (((object)right != null) && right.Success)
            {
                return right.Results;
            }
            throw Responses.BuildException(right);
        }
    }
}
