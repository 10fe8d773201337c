/*
 * Declares the request and response bodies for completing send and receive money transfers,
 * looking up or adding a card membership, and describing a bureau. Requests are plain classes
 * under a "request" root, while responses derive from Ack or from existing transfer responses.
 * CardMembership is the element that CardMembershipCollection searches by Oid.
 */
using System;
using Enterprise.Serialization;
using Enterprise.Security;
using Enterprise.ServiceModel;

namespace Bank.Online.WesternUnion
{
	[DataRoot("request")]
	public class CompleteSendMoneyTransferRequest
	{

		// PROPERTIES

		[DataAttribute("nonce", DataSetType.Out)]
		public string Nonce { get; set; }

	}

	/// <summary>
	/// Adds no members, so it carries exactly what SendMoneyTransferResponse does under its own
	/// type; the two receive-completion responses below follow the same pattern.
	/// </summary>
	[DataRoot("response")]
	public class CompleteSendMoneyTransferResponse : SendMoneyTransferResponse
	{

	}

	/// <summary>
	/// Both receive-completion requests carry only a SecurityToken under "sequence", where the
	/// send-completion request carries a nonce string.
	/// </summary>
	[DataRoot("request")]
	public class CompleteReceiveMoneyTransferRequest
	{

		// PROPERTIES

		[DataProperty("sequence", DataSetType.Out, DataSetType.In)]
		public SecurityToken Sequence { get; set; }

	}

	[DataRoot("response")]
	public class CompleteReceiveMoneyTransferResponse : ReceiveMoneyTransferResponse
	{

	}

	[DataRoot("request")]
	public class CompleteReceiveRequest
	{

		// PROPERTIES

		[DataProperty("sequence", DataSetType.Out, DataSetType.In)]
		public SecurityToken Sequence { get; set; }

	}

	[DataRoot("response")]
	public class CompleteReceiveResponse : ReceiveMoneyResponse
	{

	}

	[DataRoot("request")]
	public class CardMembershipRequest
	{

		// PROPERTIES

		[DataAttribute("id", DataSetType.Out)]
		public string Id { get; set; }

		[DataAttribute("include_receivers", DataSetType.Out)]
		public bool IncludeReceivers { get; set; }

	}

	[DataRoot("response")]
	public class CardMembershipResponse : Ack
	{

		// PROPERTIES

		[DataProperty("membership", DataSetType.Out, DataSetType.In)]
		public CardMembership Membership { get; set; }

		[DataProperty("receivers", DataSetType.Out, DataSetType.In)]
		public PersonCollection Receivers { get; set; }

	}

	[DataRoot("request")]
	public class AddMembershipRequest
	{

		// PROPERTIES

		[DataProperty("nonce", DataSetType.Out, DataSetType.In)]
		public string Nonce { get; set; }

		/// <summary>
		/// Nonce in this request is mapped with DataProperty, while the other nonce fields in this
		/// file use DataAttribute.
		/// </summary>
		[DataAttribute("number", DataSetType.Out)]
		public string Number { get; set; }

	}

	[DataRoot("membership")]
	public class CardMembership
	{

		// PROPERTIES

		[DataAttribute("nonce", DataSetType.Out)]
		public string Nonce { get; set; }

		/// <summary>
		/// Oid is the key that CardMembershipCollection.Lookup compares, ignoring case.
		/// </summary>
		[DataAttribute("oid", DataSetType.Out)]
		public string Oid { get; set; }

		[DataAttribute("number", DataSetType.Out)]
		public string Number { get; set; }

		[DataAttribute("given_name", DataSetType.Out)]
		public string GivenName { get; set; }

		[DataAttribute("middle_name", DataSetType.Out)]
		public string MiddleName { get; set; }

		[DataAttribute("surname", DataSetType.Out)]
		public string Surname { get; set; }

		/// <summary>
		/// Nullable, so a membership may carry no points value at all.
		/// </summary>
		[DataAttribute("points_earned", DataSetType.Out)]
		public Decimal? PointsEarned { get; set; }

	}

	[DataRoot("bureau_information")]
	public class BureauInformation
	{

		// PROPERTIES

		[DataAttribute("name", DataSetType.Out)]
		public String Name { get; set; }

		[DataAttribute("phone", DataSetType.Out)]
		public String Phone { get; set; }

		[DataAttribute("phone_alternate", DataSetType.Out)]
		public String PhoneAlternate { get; set; }

		[DataAttribute("url", DataSetType.Out)]
		public String Url { get; set; }

	}
}
