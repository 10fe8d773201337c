/*
 * Turns a banking Transaction into a row model for a Xamarin.Forms transaction list. The explicit
 * conversion at the end copies the raw fields across. Every other property is computed on each
 * read from Status, Balance, LedgerType and Type, so bindings always reflect the current field
 * values. Pending transactions are dimmed, italic and shown without a balance. A posted
 * transaction with a negative balance gets red highlighting, and rejected transactions sort into
 * the posted group.
 */
using Bank.Online.Accounts;
using Enterprise;
using System;
using Xamarin.Forms;

namespace RalreLia
{
    #region Mobile Transaction

    public class MobileTransaction
    {
        public string Id { get; set; }
        public DateTime Occurred { get; set; }
        public DateTime? Effective { get; set; }
        public TransactionLedgerType LedgerType { get; set; }
        public decimal Amount { get; set; }
        public decimal? Balance { get; set; }
        public Enum<TransactionStatus> Status { get; set; }
        public TransactionType Type { get; set; }
        public string Description { get; set; }
        public int? Serial { get; set; }
        public bool? HasImage { get; set; }
        /// <summary>
        /// A Rejected transaction reports the Posted status's text, so it is listed among posted
        /// items rather than in a group of its own; every other status uses its own text.
        /// </summary>
        public string Group
        {
            get {
                if (this.Status == TransactionStatus.Rejected)
                    return TransactionStatus.Posted.ToString();

                return this.Status.ToString(); }
        }

        public string DescriptionText
        {
            get
            {
                // Falls back to the transaction type's description when Description is null or
                // whitespace. String.Format turns a null type description into an empty string,
                // and a missing Type also gives an empty string.
                if (!String.IsNullOrWhiteSpace(this.Description))
                    return this.Description;
                else
                    return this.Type != null ? String.Format("{0}", this.Type.Description) : string.Empty;
            }
        }

        public bool IsRejectImageVisible
        {
            get
            {
                return this.Status == TransactionStatus.Rejected;
            }
        }
        public bool IsNegativeBalance
        {
            get {
                // A null balance counts as not negative, and so does exactly zero.
                if (this.Balance.HasValue)
                    return this.Balance.Value < 0;
                else
                    return false;             
            }
        }
        public bool IsRedBarVisible
        {
            get
            {
                // Both conditions are required, so a pending or rejected transaction with a
                // negative balance shows no red bar.
                return IsNegativeBalance && this.Status == TransactionStatus.Posted;
            }
        }
        public Xamarin.Forms.Color DateTextColor
        {
            get
            {
                // DateTextColor, DescriptionTextColor and AmountTextColor apply the same
                // pending-versus-other rule, so change them together to keep a row's text
                // consistent.
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.Color.FromHex(ColorResources.VeryLightGray);
                else
                    return Xamarin.Forms.Color.Black;
            }
        }
        public Xamarin.Forms.FontAttributes DescriptionLabelAttribute
        {
            get
            {
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.FontAttributes.Italic;
                else
                    return Xamarin.Forms.FontAttributes.Bold;
            }
        }
        public Xamarin.Forms.Color DescriptionTextColor
        {
            get
            {
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.Color.FromHex(ColorResources.VeryLightGray);
                else
                    return Xamarin.Forms.Color.Black;
            }
        }
        public Xamarin.Forms.FontAttributes StatusLabelAttribute
        {
            get
            {
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.FontAttributes.Italic;
                else
                    return Xamarin.Forms.FontAttributes.None;
            }
        }
        public string StatusText
        {
            get
            {
                var statusText = string.Empty;
                // The type's category is read first, but a pending transaction always shows
                // "Pending" instead. A transaction that is not pending and has no Type shows an
                // empty string.
                if (this.Type != null)
                    statusText = this.Type.OfxCategory;
                if (this.Status == TransactionStatus.Pending)
                    return "Pending";
                else
                    return statusText;
            }
        }


        public string BalanceText
        {
            get
            {
                // The "Bal: " prefix is added only when the formatter returns visible text. A
                // pending transaction discards the result and shows no balance at all, even when
                // Balance has a value.
                string balanceText = CurrencyFormatter.ToCurrency(this.Balance);
                if (!string.IsNullOrWhiteSpace(balanceText))
                    balanceText = "Bal: " + balanceText;
                if (this.Status == TransactionStatus.Pending)
                    return string.Empty;
                else
                    return balanceText;
            }
        }
        public Xamarin.Forms.Color BalanceTextColor
        {
            get
            {
                // Unlike the other colors, this one ignores Status: a pending transaction with a
                // negative balance would still be red, though its balance text is empty.
                if (IsNegativeBalance)
                    return Xamarin.Forms.Color.Red;
                else
                    return Xamarin.Forms.Color.FromHex(ColorResources.VeryLightGray);
            }
        }
        public string AmountText
        {
            get
            {
                var amount = this.Amount;
                // Debits are negated before formatting. For example, a Debit of 25.00 is passed as
                // -25.00, while credits keep their stored sign.
                if (this.LedgerType == TransactionLedgerType.Debit)
                    amount = -this.Amount;
                return CurrencyFormatter.ToCurrency(amount, true, true);
            }
        }
        public Xamarin.Forms.FontAttributes AmountLabelAttribute
        {
            get
            {
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.FontAttributes.Italic;
                else
                    return Xamarin.Forms.FontAttributes.Bold;
            }
        }
        public Xamarin.Forms.Color AmountTextColor
        {
            get
            {
                if (this.Status == TransactionStatus.Pending)
                    return Xamarin.Forms.Color.FromHex(ColorResources.VeryLightGray);
                else
                    return Xamarin.Forms.Color.Black;
            }
        }
        /// <summary>
        /// Used as (MobileTransaction)transaction. Each field is assigned one-to-one and nothing is
        /// derived here. A null argument fails on the first member access.
        /// </summary>
        public static explicit operator MobileTransaction(Transaction tran)
        {
            MobileTransaction mobileTran = new MobileTransaction()
            {
                Amount = tran.Amount,
                Balance = tran.Balance,
                Description = tran.Description,
                Effective = tran.Effective,
                HasImage = tran.HasImage,
                Id = tran.Id,
                LedgerType = tran.LedgerType,
                Occurred = tran.Occurred,
                Serial = tran.Serial,
                Status = tran.Status,
                Type = tran.Type
            };
            return mobileTran;
        }
    }
    #endregion

}
