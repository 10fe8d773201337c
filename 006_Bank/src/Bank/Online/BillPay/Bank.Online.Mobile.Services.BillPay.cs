/*
 * Defines the bill-pay wire types: single sign-on parameters, request and response, the consumer
 * profile, enrollment, payees, payments, scheduling and cancellation. Most responses derive from
 * Ack. Domain objects convert implicitly into their responses, and a null source becomes
 * Responses.NotFound, except in ConsumerResponse. Payee, PayeeCollection and PaymentCollection
 * also convert back out of their responses. That reverse conversion returns the wrapped result
 * when CanCast(true) on the response is true, and otherwise throws the exception from
 * BuildException. BillPaySSOParameters is a string dictionary whose typed properties read and
 * write fixed wire keys.
 */
using System;
using System.Collections.Generic;

using Enterprise.Serialization;
using Enterprise.ServiceModel;

using Bank.Online.Accounts;
using Bank.Online.Scheduling;
using Bank.Online.Contacts;

namespace Bank.Online.BillPay
{
	// SSO

	[DataRoot( "parameters" )]
	public partial class BillPaySSOParameters : Dictionary<string, string>
	{
		/// <summary>
		/// Returns null both when the key is absent and when it is stored with a null value, so
		/// callers cannot tell the two apart.
		/// </summary>
		public string TryGet( string name ) { string value; return TryGetValue( name, out value ) ? value : null; }

		/// <summary>
		/// Stores a parameter under its wire name, replacing any earlier value.
		/// </summary>
		public void Set( string name, string value ) { this[ name ] = value; }

		/// <summary>
		/// Each property below is a view over one fixed dictionary key. Setting it to null stores a
		/// null entry instead of removing the key, and the getter gives null either way.
		/// </summary>
		public string RemoteSessionID
		{
			get { return TryGet( "remote_session_id" ); }
			protected internal set { Set( "remote_session_id", value ); }
		}

		public string PageName
		{
			get { return TryGet( "page_name" ); }
			protected internal set { Set( "page_name", value ); }
		}

		public string EventName
		{
			get { return TryGet( "event_name" ); }
			protected internal set { Set( "event_name", value ); }
		}

		public string MemID
		{
			get { return TryGet( "mem_id" ); }
			protected internal set { Set( "mem_id", value ); }
		}

		public string BrID
		{
			get { return TryGet( "br_id" ); }
			protected internal set { Set( "br_id", value ); }
		}

		public string Marker
		{
			get { return TryGet( "marker" ); }
			protected internal set { Set( "marker", value ); }
		}
	}

	[DataRoot( "request" )]
	public class BillPaySSORequest
	{
		[DataAttribute( "return_uri", DataSetType.Optional )]
		public string ReturnURI { get; set; }

		[DataAttribute( "keep_alive_uri", DataSetType.Optional )]
		public string KeepAliveURI { get; set; }
	}

	/// <summary>
	/// Uri and Parameters can only be set inside the assembly or by subclasses, while
	/// FundingAccounts is publicly settable.
	/// </summary>
	[DataRoot( "request" )]
	public class BillPaySSOResponse : Ack
	{
		[DataAttribute( "uri", DataSetType.Optional )]
		public string Uri { get; protected internal set; }

		[DataProperty( "parameters", DataSetType.Optional, DataSetType.None )]
		public BillPaySSOParameters Parameters { get; protected internal set; }

		[DataProperty( "funding_accounts", DataSetType.Optional, DataSetType.None )]
		public BankAccountCollection FundingAccounts { get; set; }

		/// <summary>
		/// Unlike TryGet this indexes Parameters directly, once it has checked that Parameters was
		/// deserialized; a response without a parameters element leaves it null.
		/// </summary>
		public string GetParameter( string key )
		{
			// ContainsKey is checked before indexing because the Dictionary indexer throws
			// KeyNotFoundException on a missing key.
			return Parameters != null && Parameters.ContainsKey( key ) ? Parameters[key] : null;
		}
	}



	// Consumer

	[DataRoot( "consumer" )]
	public class Consumer
	{
		[DataAttribute( "id", DataSetType.Optional )]
		public string Id { get; protected internal set; }

		/// <summary>
		/// IsEnrolled is a plain bool while EnrolledOn is nullable, so a missing enrollment date
		/// shows as null but enrollment status can only be true or false.
		/// </summary>
		[DataAttribute( "is_enrolled", DataSetType.Optional )]
		public bool IsEnrolled { get; protected internal set; }

		[DataAttribute( "enrollment_date", DataSetType.Optional )]
		public DateTime? EnrolledOn { get; protected internal set; }

		[DataAttribute( "firstname", DataSetType.Optional )]
		public string FirstName { get; protected internal set; }

		[DataAttribute( "middleName", DataSetType.Optional )]
		public string MiddleName { get; protected internal set; }

		[DataAttribute( "lastname", DataSetType.Optional )]
		public string LastName { get; protected internal set; }

		[DataAttribute( "birthdate", DataSetType.Optional, Format = "date" )]
		public DateTime? BirthDate { get; protected internal set; }


		[DataProperty( "email_addresses", DataSetType.Optional, DataSetType.None )]
		public ContactInformationCollection EmailAddresses { get; protected internal set; }

		[DataProperty( "postal_addresses", DataSetType.Optional, DataSetType.None )]
		public ContactInformationCollection PostalAddresses { get; protected internal set; }

		[DataProperty( "phone_numbers", DataSetType.Optional, DataSetType.None )]
		public ContactInformationCollection PhoneNumbers { get; protected internal set; }
	}

	[DataRoot( "response" )]
	public class ConsumerResponse : Ack
	{
		[DataProperty( "result", DataSetType.Optional, DataSetType.None )]
		public Consumer Result { get; protected internal set; }
		/// <summary>
		/// Unlike the other conversions in this file, a null consumer produces a bare
		/// ConsumerResponse with a null Result, not a NotFound response.
		/// </summary>
		public static implicit operator ConsumerResponse( Consumer right ) { return right != null ? new ConsumerResponse() { Result = right } : new ConsumerResponse(); }
	}



	// Enrollment

	[DataRoot( "request" )]
	public class EnrollmentRequest
	{
		/// <summary>
		/// Sequence is declared with DataProperty here and in SchedulePaymentRequest, but with
		/// DataAttribute in CancelPaymentRequest, so its serialized shape differs between these
		/// requests.
		/// </summary>
		[DataProperty( "sequence", Enterprise.Serialization.DataSetType.Optional, Enterprise.Serialization.DataSetType.None )]
		public string Sequence { get; set; }

		// whether the user accepts the terms and conditions
		[DataAttribute( "terms_accepted", DataSetType.Optional )]
		public bool TermsAccepted { get; set; }

		// the ID of the account selected as default
		[DataAttribute( "default_funding_account", DataSetType.Optional )]
		public string DefaultFundingAccount { get; set; }

		// the ID of the email contact information selected as default
		[DataAttribute( "default_email_address", DataSetType.Optional )]
		public string DefaultEmailAddress { get; set; }

		// the ID of the postal address contact information selected as default
		[DataAttribute( "default_postal_address", DataSetType.Optional )]
		public string DefaultPostalAddress { get; set; }

		// the ID of the phone number contact information selected as default
		[DataAttribute( "default_phone_number", DataSetType.Optional )]
		public string DefaultPhoneNumber { get; set; }
	}

	/// <summary>
	/// Returns the primary contact values as plain text next to the full contact profile, together
	/// with the accounts allowed to fund payments.
	/// </summary>
	[DataRoot( "response" )]
	public class EnrollmentResponse : Ack
	{
		// whether the user accepted the terms and conditions
		[DataAttribute( "terms_accepted", DataSetType.Optional )]
		public bool TermsAccepted { get; protected internal set; }

		// eligible funding accounts
		[DataProperty( "eligible_funding_accounts", DataSetType.Optional, DataSetType.None )]
		public BankAccountCollection EligibleFundingAccounts { get; protected internal set; }

		// the primary email address text
		[DataAttribute( "primary_email", DataSetType.Optional )]
		public string PrimaryEmail { get; protected internal set; }

		// the primary phone number text
		[DataAttribute( "primary_phone", DataSetType.Optional )]
		public string PrimaryPhone { get; protected internal set; }

		// the primary postal address text
		[DataAttribute( "primary_postal_address", DataSetType.Optional )]
		public string PrimaryPostalAddress { get; protected internal set; }

		// the contact profile information
		[DataProperty( "contact_information", DataSetType.Optional, DataSetType.None )]
		public ContactProfileResponse ContactInformation { get; protected internal set; }


	}



	[DataRoot( "payee" )]
	public class Payee
	{
		[DataAttribute( "id", DataSetType.Optional )]
		public string Id { get; protected internal set; }

		[DataAttribute( "name", DataSetType.Optional )]
		public string Name { get; protected internal set; }

		[DataAttribute( "nickname", DataSetType.Optional )]
		public string Nickname { get; protected internal set; }

		[DataAttribute( "account_number", DataSetType.Optional )]
		public string AccountNumber { get; protected internal set; }

		/// <summary>
		/// Unlike every other member of Payee, LastPayment has no DataAttribute or DataProperty.
		/// </summary>
		public PaymentOccurrence LastPayment { get; protected internal set; }

		[DataAttribute( "cutoff_time_utc", DataSetType.Optional )]
		public DateTime CutOffTimeUTC { get; protected internal set; }

		/// <summary>
		/// LeadDays, CutOffTimeUTC and IsPastCutOffTime are non-nullable, so a payee without them
		/// still reports 0, DateTime's default and false.
		/// </summary>
		[DataAttribute( "lead_days", DataSetType.Optional )]
		public int LeadDays { get; protected internal set; }

		[DataAttribute( "is_past_cutoff", DataSetType.Optional )]
		public bool IsPastCutOffTime { get; protected internal set; }

		[DataAttribute( "has_memo", DataSetType.Optional )]
		public bool HasMemo { get; protected internal set; }

		/// <summary>
		/// Converts a PayeeResponse back to its Payee. For example, Payee p = response; gives
		/// response.Result when CanCast(true) is true and otherwise throws. A failed lookup
		/// therefore surfaces as an exception, not as a null payee.
		/// </summary>
		public static implicit operator Payee( PayeeResponse right )
		{
			return ( right as IAck ).CanCast( true )
				? right.Result
				: throw right.BuildException();
		}
	}

	[DataRoot( "payees" )]
	public class PayeeCollection : List<Payee>
	{
		public PayeeCollection()
		{
		}

		public PayeeCollection( int capacity )
			: base( capacity )
		{
		}

		public PayeeCollection( IEnumerable<Payee> collection )
			: base( collection )
		{
		}

		/// <summary>
		/// Unwraps the payee list from a search response by the same rule, so a failed search
		/// throws here instead of yielding an empty or null list.
		/// </summary>
		public static implicit operator PayeeCollection( PayeeSearchResponse right )
		{
			return ( right as IAck ).CanCast( true )
				? right.Payees
				: throw right.BuildException();
		}
	}

	[DataRoot( "response" )]
	public class PayeeResponse : Ack
	{
		[DataProperty( "result", DataSetType.Optional, DataSetType.None )]
		public Payee Result { get; protected internal set; }
		/// <summary>
		/// The inverse of the Payee conversion above: wrapping a Payee gives a response whose
		/// Result is that same instance, and null gives NotFound.
		/// </summary>
		public static implicit operator PayeeResponse( Payee right ) { return right == null ? Responses.NotFound<PayeeResponse>() : new PayeeResponse() { Result = right }; }
	}

	public class PayeeSearchCriteria
	{
	}

	[DataRoot( "response" )]
	public class PayeeSearchResponse : Ack
	{
		[DataProperty( "criteria", DataSetType.Optional, DataSetType.None )]
		public PayeeSearchCriteria Criteria { get; protected internal set; }

		[DataProperty( "payees", DataSetType.Optional, DataSetType.None )]
		public PayeeCollection Payees { get; protected internal set; }

		/// <summary>
		/// Wraps the given list as Payees without copying it and leaves Criteria null.
		/// </summary>
		public static implicit operator PayeeSearchResponse( PayeeCollection right )
		{
			return right == null ? Responses.NotFound<PayeeSearchResponse>() : new PayeeSearchResponse() { Payees = right };
		}
	}

	[DataRoot( "payment" )]
	public class Payment
	{
		[DataAttribute( "id", DataSetType.Optional )]
		public string Id { get; protected internal set; }

		[DataProperty( "payee", DataSetType.Optional, DataSetType.None )]
		public Payee Payee { get; protected internal set; }

		[DataProperty( "account", DataSetType.Optional, DataSetType.None )]
		public BankAccountReference Account { get; protected internal set; }

		/// <summary>
		/// Amount is a plain decimal here but nullable in SchedulePaymentRequest, so a stored
		/// payment always reports an amount, 0 when none was set.
		/// </summary>
		[DataAttribute( "amount", DataSetType.Optional )]
		public decimal Amount { get; protected internal set; }

		[DataAttribute( "type", DataSetType.Optional )]
		public Enterprise.Enum<PaymentType> Type { get; protected internal set; }

		[DataAttribute( "date", DataSetType.Optional )]
		public DateTime Date { get; protected internal set; }

		[DataAttribute( "deliver_by", DataSetType.Optional )]
		public DateTime DeliverBy { get; protected internal set; }

		/// <summary>
		/// Status is serialized as a nested element holding a display name and a PaymentStatusType.
		/// </summary>
		[DataProperty( "status", DataSetType.Optional, DataSetType.None )]
		public PaymentStatus Status { get; protected internal set; }

		[DataAttribute( "memo", DataSetType.Optional )]
		public string Memo { get; protected internal set; }

		[DataAttribute( "confirmation_number", DataSetType.Optional )]
		public string ConfirmationNumber { get; protected internal set; }
	}

	[DataRoot( "payments" )]
	public class PaymentCollection : List<Payment>
	{
		public PaymentCollection()
		{
		}

		public PaymentCollection( int capacity )
			: base( capacity )
		{
		}

		public PaymentCollection( IEnumerable<Payment> collection )
			: base( collection )
		{
		}

		/// <summary>
		/// Unwraps Payments by the CanCast rule shared with PayeeCollection, throwing the
		/// response's exception when the cast is refused.
		/// </summary>
		public static implicit operator PaymentCollection( PaymentSearchResponse right )
		{
			return ( right as IAck ).CanCast( true )
				? right.Payments
				: throw right.BuildException();
		}
	}

	[DataRoot( "response" )]
	public class PaymentResponse : Ack
	{
		[DataProperty( "result", DataSetType.Optional, DataSetType.None )]
		public Payment Result { get; protected internal set; }
		public static implicit operator PaymentResponse( Payment right ) { return right == null ? Responses.NotFound<PaymentResponse>() : new PaymentResponse() { Result = right }; }
	}

	[DataRoot( "response" )]
	public class PaymentSearchCriteria
	{
		[DataProperty( "statuses", DataSetType.Optional, DataSetType.None )]
		public PaymentStatusTypeCollection Statuses { get; set; }

		/// <summary>
		/// A null status list yields null criteria, not an empty criteria object. A non-null list
		/// is wrapped as the same instance.
		/// </summary>
		public static implicit operator PaymentSearchCriteria( PaymentStatusTypeCollection right ) { return right != null ? new PaymentSearchCriteria() { Statuses = right } : null; }
	}

	[DataRoot( "response" )]
	public class PaymentSearchResponse : Ack
	{
		[DataProperty( "criteria", DataSetType.Optional, DataSetType.None )]
		public PaymentSearchCriteria Criteria { get; protected internal set; }

		[DataProperty( "payments", DataSetType.Optional, DataSetType.None )]
		public PaymentCollection Payments { get; protected internal set; }

		/// <summary>
		/// Like the payee search conversion, this wraps the list as Payments, leaves Criteria
		/// unset, and maps null to NotFound.
		/// </summary>
		public static implicit operator PaymentSearchResponse( PaymentCollection right )
		{
			return right == null ? Responses.NotFound<PaymentSearchResponse>() : new PaymentSearchResponse() { Payments = right };
		}
	}

	[DataRoot( "status" )]
	public class PaymentStatus
	{
		[DataAttribute( "name", DataSetType.Optional )]
		public string Name { get; set; }

		[DataAttribute( "type", DataSetType.Optional )]
		public PaymentStatusType Type { get; set; }
	}

	/// <summary>
	/// Serves as the status filter in PaymentSearchCriteria; unlike the payee and payment lists, it
	/// has no conversion from a response.
	/// </summary>
	[DataRoot( "statuses" )]
	public class PaymentStatusTypeCollection : List<PaymentStatusType>
	{
		public PaymentStatusTypeCollection()
		{
		}

		public PaymentStatusTypeCollection( int capacity )
			: base( capacity )
		{
		}

		public PaymentStatusTypeCollection( IEnumerable<PaymentStatusType> collection )
			: base( collection )
		{
		}
	}



	// Payment

	[DataRoot( "request" )]
	public class SchedulePaymentRequest
	{
		/// <summary>
		/// Every field here is optional and the amount and date are nullable, so an omitted amount
		/// arrives as null rather than zero.
		/// </summary>
		[DataProperty( "sequence", Enterprise.Serialization.DataSetType.Optional, Enterprise.Serialization.DataSetType.None )]
		public string Sequence { get; set; }

		// the ID of the account to fund the payment
		[DataAttribute( "funding_account", DataSetType.Optional )]
		public string FundingAccount { get; set; }

		// the ID of the payee
		[DataAttribute( "payee", DataSetType.Optional )]
		public string Payee { get; set; }

		// the amount of the payment
		[DataAttribute( "amount", DataSetType.Optional )]
		public decimal? Amount { get; set; }

		// the type of the payment
		[DataAttribute( "payment_type", DataSetType.Optional )]
		public Enterprise.Enum<PaymentType> PaymentType { get; set; }

		// the date the payment should process
		[DataAttribute( "payment_date", DataSetType.Optional )]
		public DateTime? PaymentDate { get; set; }

		// the message that should be included
		[DataAttribute( "memo", DataSetType.Optional )]
		public string Memo { get; set; }
	}

	/// <summary>
	/// Returns the funding accounts and payees the client can choose from when scheduling. Payees
	/// is publicly settable, while EligibleFundingAccounts is restricted.
	/// </summary>
	[DataRoot( "response" )]
	public class SchedulePaymentResponse : Ack
	{
		// eligible funding accounts
		[DataProperty( "eligible_funding_accounts", DataSetType.Optional, DataSetType.None )]
		public BankAccountCollection EligibleFundingAccounts { get; protected internal set; }

		[DataProperty( "payees", DataSetType.Optional, DataSetType.None )]
		public PayeeCollection Payees { get; set; }
	}



	// Cancel

	[DataRoot( "request" )]
	public class CancelPaymentRequest
	{
		/// <summary>
		/// The payment to cancel is identified by its ID string, not by a nested Payment element.
		/// </summary>
		[DataAttribute( "sequence", DataSetType.Optional )]
		public string Sequence { get; set; }

		[DataAttribute( "payment", DataSetType.Optional )]
		public string Payment { get; set; }
	}

	[DataRoot( "response" )]
	public class CancelPaymentResponse : Ack
	{
		[DataAttribute( "payment", DataSetType.Optional )]
		public string Payment { get; protected internal set; }

		/// <summary>
		/// A plain bool, so a response that omits it reads as not cancelled.
		/// </summary>
		[DataAttribute( "cancelled", DataSetType.Optional )]
		public bool Cancelled { get; protected internal set; }
	}
}
