/*
 * Keeps TransactionSettings in a list that is searched and replaced by transaction type.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transactions
{
	[DataRoot("transaction_settings")]
	[CollectionDataContract(Name = "TransactionSettingsCollection", Namespace = "urn:bank:online:transactions")]
	public class TransactionSettingsCollection : List<TransactionSettings>
	{
		/// <summary>
		/// Linear scan that returns the first entry whose type matches, or null when none does,
		/// including on an empty list.
		/// </summary>
		public TransactionSettings Get(OnlineTransactionType type)
		{
			for(int i = 0; i<this.Count; i++)
			{
				if(this[i].Transaction == type)
					return this[i];
			}

			return null;
		}

		/// <summary>
		/// Null settings are ignored. The loop runs from the end so RemoveAt does not shift items
		/// not yet visited. With blockIfExists false, every match is removed and the new setting is
		/// appended, so [A:x, B:y, C:x] updated with D:x becomes [B, D]. With blockIfExists true,
		/// any match returns without adding anything.
		/// </summary>
		public void Update(TransactionSettings settings, bool blockIfExists = false)
		{
			if(settings == null)
				return;

			for(int i = Count - 1; i >= 0; i--)
			{
				if(this[i].Transaction == (OnlineTransactionType)settings.Transaction)
				{
					if(!blockIfExists)
						RemoveAt(i);
					else
						return;
				}
			}

			this.Add(settings);
		}
	}
}
