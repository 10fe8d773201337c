/*
 * Holds card memberships as a list and finds one by its Oid.
 */
using Enterprise.Security;
using Enterprise.Serialization;
using System;
using System.Collections.Generic;
using Enterprise.ServiceModel;


namespace Bank.Online.WesternUnion
{
	[DataRoot("memberships")]
	public class CardMembershipCollection : List<CardMembership>
	{

		// CONSTRUCTION

		public CardMembershipCollection() { }

		public CardMembershipCollection(Int32 capacity) : base(capacity) { }

		public CardMembershipCollection(IEnumerable<CardMembership> collection) : base(collection) { }

		// METHODS

		public CardMembership Lookup(String oid) {

			if (String.IsNullOrEmpty(oid)) {

				return null;
			}

			for (Int32 i = 0; i < Count; i++) {

				// The match is ordinal and ignores case, so "ab12" finds "AB12"; when Oids repeat,
				// the first in list order wins.
				if (String.Compare(this[i].Oid, oid, StringComparison.OrdinalIgnoreCase) == 0) {

					return this[i];
				}
			}

			return null;
		}

		internal CardMembership LookupOrDefault(String oid) {

			CardMembership result = Lookup(oid);

			// Falls back to the first membership when nothing matches, including for a null or
			// empty oid, and returns null only for an empty list.
			if (result == null && Count > 0) {

				result = this[0];
			}

			return result;
		}

	}
}
