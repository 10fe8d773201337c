/*
 * Flags that hide screens or show a pending running balance. All, which is ~0, sets every flag, so
 * it also hides the summary, bill payments and transfers.
 */
using System;

using System.Runtime.Serialization;

namespace Bank.Online.Security
{
	[Flags]
	[DataContract(Name="FeatureVisibility", Namespace="urn:bank:online:security")]
    public enum FeatureVisibility
    {
		[EnumMember]
    	All = ~0, 
		
		[EnumMember]
		None = 0,
		
		[EnumMember]
		HideAccountSummary = 0x1, 
		
		[EnumMember]
		HideBillPayments = 0x2, 
		
		[EnumMember]
		HideTransfers = 0x4, 

		[EnumMember]
		ShowPendingRunningBalance = 0x8,
    }
}
