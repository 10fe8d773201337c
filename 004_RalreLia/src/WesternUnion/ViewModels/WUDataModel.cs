/*
 * Carries one Western Union transfer's data for display and for later steps: amounts, currencies,
 * fees, sender and receiver details, and the linked account. Callers fill the plain properties.
 * The read-only Line, label and image properties format those values, and they choose their
 * wording and picture from SendTransaction.
 */
using System;
using Bank.Online.WesternUnion;
using RalreLia.Helpers;
using RalreLia.Views;
using Xamarin.Forms;

namespace RalreLia.WesternUnion.ViewModels
{
    public class WUDataModel
    {
        public string MTCNNumberText { get; set; }
		public DateTime Date { get; set; }
		public decimal Amount { get; set; }
		public decimal AmountSent { get; set; }
		/// <summary>
		/// N2 gives two decimals with the current culture's group separators; for example,
		/// AmountSent 1234.5 with CurrencySymbolSent "USD" gives "1,234.50 USD" under an English
		/// culture.
		/// </summary>
		public string AmountLine { get => $"{AmountSent:N2} {CurrencySymbolSent}";	 }
        public string ReceiverName { get; set; }
        /// <summary>
        /// For a send, the line shows the To label and the receiver; for a receive, it shows From
        /// and the sender.
        /// </summary>
        public string ReceiverNameLine { get 
		    {
				var typeLabel = WesternUnionResources.To;
		        var name = ReceiverName;
				if (!SendTransaction)
				{
					typeLabel = WesternUnionResources.From;
					name = SenderName;
				}
		        return $"{typeLabel} {name}"; 
		    } 
		}
		public string AccountName { get; set; }
		public string AccountMask { get; set; }
		/// <summary>
		/// The label is the reverse of ReceiverNameLine: a send comes From the account, and a
		/// receive goes To it.
		/// </summary>
		public string AccountNameLine { get { return $"{(SendTransaction ? WesternUnionResources.From : WesternUnionResources.To)} {WUHelper.GetAccountLabelwParens(AccountName, AccountMask, 12)}";	} }
        public string ForiegnCurrencySymbol { get; set; }
        /// <summary>
        /// The comparison value is decimal zero with one decimal place, and decimal equality
        /// ignores scale. Any zero ForiegnAmount, including the 0.0 default, therefore yields an
        /// empty line, while 250 gives "250.00" followed by the symbol.
        /// </summary>
        public string ForiegnAmountLine { get => ForiegnAmount != new decimal(0,0,0,false,1) ? $"{ForiegnAmount:N2} {ForiegnCurrencySymbol}" : string.Empty; }
		public string Status { get; set; }
		/// <summary>
		/// The send image is used unless SendTransaction is false.
		/// </summary>
		public ImageSource PictureSource { get => SendTransaction ? Constants.WUSendMoneyImage : Constants.WUReceiveMoneyImage; }
		public bool IsEmpty { get; set; }
        /// <summary>
        /// Defaults to a send, so the Line properties use send wording until a caller sets this to
        /// false.
        /// </summary>
        public bool SendTransaction { get; set; } = true;
        public SendMoneyTransfer SendMoneyTransfer { get; set; }
        public ReceiveMoneyTransfer ReceiveMoneyTransfer { get; set; }
        public decimal GrossAmount { get; set; }

        /// <summary>
        /// With these defaults, an unfilled model reads as USD to USD at rate 1.00, with zero
        /// receiving fees and taxes.
        /// </summary>
        public string SendingCurrency { get; set; } = "USD";
        public string ReceivingCurrency { get; set; } = "USD";
            
		public decimal ExchangeRate { get; set; } = 1.00m;

        public decimal ReceivingFees { get; set; } = 0.00m;
        public decimal ReceivingTaxes { get; set; } = 0.00m;

        public string CurrencySymbolSent { get; set; } = "USD";
        public decimal ForiegnAmount { get; set; } = 0.0m;

        public string SenderName { get; set; }
        public string SenderStreet { get; set; }
        public string SenderCity { get; set; }
        public string SenderState { get; set; }
        public string SenderStateCode { get; set; }
        public string SenderPostalCode { get; set; }
        public string SenderCountry { get; set; }
        public string SenderCountryId { get; set; }
        public string SenderPhoneNumber { get; set; }
        public string SenderDestination { get; set; }
        public string ReceiverDestination { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverState { get; set; }
        public string ReceiverCountry { get; set; }

        /// <summary>
        /// Same account label as AccountNameLine, without the From or To prefix.
        /// </summary>
        public string AccountNamewMask { get => WUHelper.GetAccountLabelwParens(AccountName, AccountMask, 12); }
        public string SenderSMSNotify { get; set; }
        public string SenderEmailNotify { get; set; }
        public string TestQuestion { get; set; }
        public string TestQuestionAnswer { get; set; }
        public string ServiceType { get; set; }
        public decimal Fees { get; set; }
        public decimal Taxes { get; set; }
        public decimal Discounts { get; set; }
        public decimal SendingTotal { get; set; }
        public decimal ReceivingAmount { get; set; }
        public decimal ReceivingTotal { get; set; }

	}
}
