/*
 * A list of TransferSearchResult under the transfers root, with an in-place append operator and an
 * implicit conversion from TransferSearchResponse.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Bank.Online.Transfer;

namespace Bank.Online.Transfer
{
	[DataRoot("transfers")]
	public class TransferSearchCollection : List<TransferSearchResult>
	{
		public TransferSearchCollection() : base()
		{
		}

		public TransferSearchCollection(int capacity) : base(capacity)
		{
		}

		public TransferSearchCollection(IEnumerable<TransferSearchResult> collection) : base(collection)
		{
		}

		/// <summary>
		/// As in the other transfer collections, a null right returns left untouched, which may
		/// itself be null, and a null left is replaced by a new list.
		/// </summary>
		public static TransferSearchCollection operator +(TransferSearchCollection left, TransferSearchResult right)
		{
			if(right == null)
				return left;

			if(left == null)
				left = new TransferSearchCollection();

			left.Add(right);
			return left;
		}

		/// <summary>
		/// Yields right.Transfers when Responses.CanCast(right, true) passes; otherwise throws what
		/// Responses.BuildException(right) returns.
		/// </summary>
		public static implicit operator TransferSearchCollection(TransferSearchResponse right)
		{
			if(Responses.CanCast(right, true))
				return right.Transfers;

			throw Responses.BuildException(right);
		}
	}
}
