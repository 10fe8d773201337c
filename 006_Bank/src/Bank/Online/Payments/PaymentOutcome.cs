/*
 * Holds a payment's status as a name plus a PaymentOutcomeType, both publicly settable and
 * declared as "name" and "type" attributes under a "status" root.
 */
using System;
using System.Xml.Serialization;

using Enterprise.Serialization;
using Bank.Online.Accounts;
using Bank.Online.Contacts;

namespace Bank.Online.Payments
{
	[DataRoot("status")]
	public class PaymentOutcome {
		#region Declarations

		[DataAttribute("name", DataSetType.InBound)]
		public string Name {
			get;
			set;
		}

		[DataAttribute("type", DataSetType.InBound)]
		public PaymentOutcomeType Type {
			get;
			set;
		}

		#endregion
	}
}
