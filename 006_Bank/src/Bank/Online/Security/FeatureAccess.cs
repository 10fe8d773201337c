/*
 * Bit flags that grant online banking features, one feature per bit. A user's access is the OR of
 * the granted flags, and a feature is checked with a bitwise AND. For example, BillPay|TransferTo
 * is 0xC, and (access & BillPay) != 0 tests that one grant.
 */
using System;

using System.Runtime.Serialization;

namespace Bank.Online.Security
{
	[Flags]
	[DataContract(Name="FeatureAccess", Namespace="urn:bank:online:security")]
	public enum FeatureAccess
    {
		/// <summary>
		/// ~0 is -1 as an int, so All sets every one of the 32 bits, including any bit given a name
		/// later.
		/// </summary>
		[EnumMember]
    	All = ~0, 
		
		/// <summary>
		/// None is 0, and ANDing it with any flag gives 0, so a None grant passes no feature check.
		/// </summary>
		[EnumMember]
		None = 0,
		
		[EnumMember]
		General = 0x1, 
		
		[EnumMember]
		Enrollment = 0x2, 
		
		[EnumMember]
		BillPay = 0x4, 
		
		[EnumMember]
		TransferTo = 0x8, 
		
		[EnumMember]
		TransferFrom = 0x10, 
		
		[EnumMember]
		TransactionHistory = 0x20, 
		
		[EnumMember]
		PendingTransactions = 0x40, 
		
		[EnumMember]
		CheckImages = 0x80, 
		
		[EnumMember]
		CheckCopy = 0x100, 
		
		[EnumMember]
		StatementImages = 0x200, 
		
		[EnumMember]
		StatementCopy = 0x400, 
		
		[EnumMember]
		CheckReorder = 0x800, 
		
		[EnumMember]
		StopPayment = 0x1000, 
		
		[EnumMember]
		ChangeAccountAddress = 0x2000, 
		
		[EnumMember]
		EstatementManagement = 0x4000,
		
		[EnumMember]
		OpenAccount = 0x8000,
		
		/// <summary>
		/// OpenDebitCard, ReportDebitCard and OrderCustomDebitCard are separate bits, so holding
		/// one of them grants neither of the others.
		/// </summary>
		[EnumMember]
		OpenDebitCard = 0x10000, 
		
		[EnumMember]
		ReportDebitCard = 0x20000, 
		
		[EnumMember]
		AccountAlerts = 0x40000, 
		
		[EnumMember]
		RemoteDeposit = 0x80000, 
		
		[EnumMember]
		WesternUnionSend = 0x100000, 
		
		[EnumMember]
		WesternUnionReceive = 0x200000, 
		
		[EnumMember]
		OrderCustomDebitCard = 0x400000, 
		
		[EnumMember]
		FundNewAccount = 0x800000, 
		
		[EnumMember]
		CardManagement = 0x1000000,

		[EnumMember]
        CreditScore = 0x2000000,

		[EnumMember]
		WesternUnionFXSend = 0x4000000,

		[EnumMember]
		WesternUnionRTSend = 0x8000000,

		[EnumMember]
		WesternUnion = 0x10000000,

		[EnumMember]
		WesternUnionInternet = 0x20000000,

		[EnumMember]
		O_WesternUnion = 0x40000000,

		/// <summary>
		/// The top bit, so this value is negative as an int.
		/// </summary>
		[EnumMember]
		O_ThirdPartyWesternUnion = unchecked((int)0x80000000),
    }
}
