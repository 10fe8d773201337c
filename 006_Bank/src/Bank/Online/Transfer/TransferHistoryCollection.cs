/*
 * A list of TransferOccurrence with the same append operator and conversion pattern as
 * FutureTransferCollection, except that it converts a TransferScheduleResponse by taking its
 * History list.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("upcoming")]
	public class TransferHistoryCollection : List<TransferOccurrence>
	{
		public TransferHistoryCollection() : base()
		{
		}

		public TransferHistoryCollection(int capacity) : base(capacity)
		{
		}

		public TransferHistoryCollection(IEnumerable<TransferOccurrence> collection) : base(collection)
		{
		}

		/// <summary>
		/// Mutates and returns left. A null right is a no-op, and a null left becomes a new list
		/// holding only right.
		/// </summary>
		public static TransferHistoryCollection operator +(TransferHistoryCollection left, TransferOccurrence right)
		{
			if(right == null)
				return left;

			if(left == null)
				left = new TransferHistoryCollection();

			left.Add(right);
			return left;
		}

		/// <summary>
		/// The cast either yields right.History or throws what Responses.BuildException returns for
		/// the response.
		/// </summary>
		public static implicit operator TransferHistoryCollection(TransferScheduleResponse right)
		{
			if(Responses.CanCast(right, true))
				return right.History;

			throw Responses.BuildException(right);
		}
	}
}
