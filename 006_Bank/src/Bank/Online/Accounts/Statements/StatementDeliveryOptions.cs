/*
 * Bit flags for delivery channels, so several can combine. For example,
 * MailingAddress|EmailAddress is 5.
 */
using System;

using System.Runtime.Serialization;

namespace Bank.Online.Accounts.Statements
{
	[Flags]
	[DataContract(Name="StatementDeliveryOptions")]
	public enum StatementDeliveryOptions
	{
		None = 0,

		MailingAddress = 1,

		OnlineBanking = 2,

		EmailAddress = 4,
	}
}
