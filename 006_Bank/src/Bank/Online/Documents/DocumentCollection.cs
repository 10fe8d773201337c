/*
 * A list of DocumentComponent entries that passes through the List constructors and adds a +
 * operator for appending one component.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("documents")]
	public partial class DocumentCollection:List<DocumentComponent> 
	{
		public DocumentCollection()
		: base()
		{}
		public DocumentCollection(int capacity)
		: base(capacity)
		{}
		public DocumentCollection(IEnumerable<DocumentComponent> collection)
		: base(collection)
		{}

        /// <summary>
        /// A null right returns left unchanged, even if left is null. A null left gets a new
        /// collection, so c = c + b works when c starts null. Left itself is changed and returned,
        /// not a copy.
        /// </summary>
        public static DocumentCollection operator +(DocumentCollection left, DocumentComponent right)
        {
            if (right == null)
                return left;

            if (left == null)
                left = new DocumentCollection();

            left.Add(right);

            return left;
        }
    }
}
