/*
 * Selects profile sections with nullable flags, each a message attribute, whose names match the
 * sections of WesternUnionProfileResponse. It also carries WesternUnionPaging for the receivers
 * list as a message property.
 */
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.WesternUnion
{
	[DataRoot("request")]
	public class WesternUnionProfileRequest
	{
		[DataAttribute("countries", DataSetType.Message)]
		public bool? Countries
		{
			get;
			set;
		}

		[DataAttribute("contact_information", DataSetType.Message)]
		public bool? ContactInformation
		{
			get;
			set;
		}

		[DataAttribute("send_accounts", DataSetType.Message)]
		public bool? SendAccounts
		{
			get;
			set;
		}

		[DataAttribute("receive_accounts", DataSetType.Message)]
		public bool? ReceiveAccounts
		{
			get;
			set;
		}

		[DataAttribute("memberships", DataSetType.Message)]
		public bool? Memberships
		{
			get;
			set;
		}

		/// <summary>
		/// Receivers is the only flag paired with its own paging object, ReceiverPaging, below.
		/// </summary>
		[DataAttribute("receivers", DataSetType.Message)]
		public bool? Receivers
		{
			get;
			set;
		}

		[DataProperty("receiver_paging", DataSetType.Message, DataSetType.None)]
		public WesternUnionPaging ReceiverPaging
		{
			get;
			set;
		}
	}
}
