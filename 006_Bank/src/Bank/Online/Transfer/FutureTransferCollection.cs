/*
 * A list of FutureTransfer under the upcoming root, with an append operator and an implicit
 * conversion that takes the Future list out of a TransferScheduleResponse.
 */
using System.Collections.Generic;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transfer
{
	[DataRoot("upcoming")]
	public class FutureTransferCollection : List<FutureTransfer>
	{
		public FutureTransferCollection() : base()
		{
		}

		public FutureTransferCollection(int capacity) : base(capacity)
		{
		}

		public FutureTransferCollection(IEnumerable<FutureTransfer> collection) : base(collection)
		{
		}

		/// <summary>
		/// Appends in place and returns the same list, so a += x changes the list every other
		/// reference to a sees. A null right returns left unchanged, even when left is null, and a
		/// null left is replaced by a new list.
		/// </summary>
		public static FutureTransferCollection operator +(FutureTransferCollection left, FutureTransfer right)
		{
			if(right == null)
				return left;

			if(left == null)
				left = new FutureTransferCollection();

			left.Add(right);
			return left;
		}

		/// <summary>
		/// Returns right.Future when Responses.CanCast(right, true) accepts the response; otherwise
		/// throws the exception that Responses.BuildException builds from it.
		/// </summary>
		public static implicit operator FutureTransferCollection(TransferScheduleResponse right)
		{
			if(Responses.CanCast(right, true))
				return right.Future;

			throw Responses.BuildException(right);
		}
	}
}
