/*
 * Describes the fee and the limits for one online transaction type under the settings root, with
 * every value written as a message attribute. The type value keys the setting, and
 * TransactionSettingsCollection uses it to find and replace entries. The other values are a fee, a
 * single-transaction amount, and an amount paired with a count for each of the daily, weekly,
 * monthly and yearly periods.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Transactions
{
	[DataRoot("settings")]
	[DataContract(Name = "TransactionSettings", Namespace = "urn:bank:online:transactions")]
	public class TransactionSettings
	{
		/// <summary>
		/// TransactionSettingsCollection.Get and Update compare this against OnlineTransactionType,
		/// so two settings with the same type count as the same entry.
		/// </summary>
		[DataAttribute("type", DataSetType.Message)]
		[DataMember]
		public Enterprise.Enum<OnlineTransactionType> Transaction
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// All amounts and counts are nullable, so a setting can leave any of them without a value;
		/// like the type, they are set only inside the assembly or by subclasses.
		/// </summary>
		[DataAttribute("fee_amount", DataSetType.Message)]
		[DataMember]
		public decimal? Fee
		{
			get;
			protected internal set;
		}

		[DataAttribute("transaction_amount", DataSetType.Message)]
		[DataMember]
		public decimal? TransactionAmount
		{
			get;
			protected internal set;
		}

		[DataAttribute("daily_amount", DataSetType.Message)]
		[DataMember]
		public decimal? DailyAmount
		{
			get;
			protected internal set;
		}

		[DataAttribute("daily_count", DataSetType.Message)]
		[DataMember]
		public int? DailyCount
		{
			get;
			protected internal set;
		}

		[DataAttribute("weekly_amount", DataSetType.Message)]
		[DataMember]
		public decimal? WeeklyAmount
		{
			get;
			protected internal set;
		}

		[DataAttribute("weekly_count", DataSetType.Message)]
		[DataMember]
		public int? WeeklyCount
		{
			get;
			protected internal set;
		}

		[DataAttribute("monthly_amount", DataSetType.Message)]
		[DataMember]
		public decimal? MonthlyAmount
		{
			get;
			protected internal set;
		}

		[DataAttribute("monthly_count", DataSetType.Message)]
		[DataMember]
		public int? MonthlyCount
		{
			get;
			protected internal set;
		}

		[DataAttribute("yearly_amount", DataSetType.Message)]
		[DataMember]
		public decimal? YearlyAmount
		{
			get;
			protected internal set;
		}

		[DataAttribute("yearly_count", DataSetType.Message)]
		[DataMember]
		public int? YearlyCount
		{
			get;
			protected internal set;
		}
	}
}
