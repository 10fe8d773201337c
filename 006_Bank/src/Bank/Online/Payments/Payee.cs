/*
 * Describes a bill payee as read from inbound data: its identity, naming, account and timing
 * fields, each settable only inside this assembly or by subclasses, plus a UI selection flag and a
 * display-name helper.
 */
using System;

using Enterprise.Serialization;

using Bank.Online.Accounts;
using Bank.Online.Contacts;

namespace Bank.Online.Payments
{
	[DataRoot("payee")]
	public class Payee {
		[DataAttribute("id", DataSetType.InBound)]
		public string Id {
			get;
			protected internal set;
		}

		[DataAttribute("name", DataSetType.InBound)]
		public string Name {
			get;
			protected internal set;
		}

		[DataAttribute("nickname", DataSetType.InBound)]
		public string Nickname {
			get;
			protected internal set;
		}

		[DataAttribute("account_number", DataSetType.InBound)]
		public string AccountNumber {
			get;
			protected internal set;
		}

		public PaymentOccurrence LastPayment {
			get;
			protected internal set;
		}

		[DataAttribute("cut_off_time", DataSetType.InBound)]
		public DateTime? CutOffTime {
			get;
			protected internal set;
		}

		[DataAttribute("lead_days", DataSetType.InBound)]
		public int? LeadDays {
			get;
			protected internal set;
		}

		[DataAttribute("past_cutoff", DataSetType.InBound)]
		public bool? IsPastCutOffTime {
			get;
			protected internal set;
		}

		[DataAttribute("has_memo", DataSetType.InBound)]
		public bool? HasMemo {
			get;
			protected internal set;
		}

		// Not serialized - UI Only
		public bool IsSelected { get; set; }

		/// <summary>
		/// Falls back to Name only when Nickname is null, so an empty Nickname "" is still returned
		/// as is, even when Name is "A".
		/// </summary>
		public string NicknameOrName => Nickname ?? Name;
	}
}
