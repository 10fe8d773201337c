/*
 * A list of DataBinding entries that passes through the List constructors and adds a + operator
 * for appending one binding.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
namespace Bank.Online.Documents
{
	[DataRoot("bindings")]
	public partial class DataBindingCollection:List<DataBinding> 
	{
		public DataBindingCollection()
		: base()
		{}
		public DataBindingCollection(int capacity)
		: base(capacity)
		{}
		public DataBindingCollection(IEnumerable<DataBinding> collection)
		: base(collection)
		{}

        /// <summary>
        /// A null right returns left unchanged, even if left is null. A null left gets a new
        /// collection, so c = c + b works when c starts null. Left itself is changed and returned,
        /// not a copy.
        /// </summary>
        public static DataBindingCollection operator +(DataBindingCollection left, DataBinding right)
        {
            if (right == null)
                return left;

            if (left == null)
                left = new DataBindingCollection();

            left.Add(right);

            return left;
        }
    }
}
