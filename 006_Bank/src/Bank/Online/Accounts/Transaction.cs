/*
 * Models one account transaction read from the service and exposes display-ready values for a
 * Xamarin.Forms list. The serialized fields (id, dates, ledger type, amount, running balance,
 * status, type, description, serial, image flag) are set only by deserialization or assembly code.
 * Every other member except ShowRunningBalance is a read-only projection recomputed from those
 * fields on each read, mostly by switching on whether Status is Pending, Posted or Rejected.
 * AppFont supplies the font family names used by the label styles.
 */
using System;
using System.Runtime.Serialization;
using Enterprise.Serialization;

using Xamarin.Forms;
using Core;
using Enterprise;

namespace Bank.Online.Accounts
{
    /// <summary>
    /// Keeps the regular and italic typeface names in one place for the label styles below.
    /// </summary>
    internal static class AppFont
    {
        private const string TypefaceRegular = "Roboto-Regular";
        private const string TypefaceItalic = "Roboto-Italic";

        public static string Regular => TypefaceRegular;
        public static string Italic => TypefaceItalic;
    }


    [DataRoot("item")]
    [DataContract(Name = "Transaction", Namespace = "urn:bank:online:acounts")]
    public class Transaction : ISortableTransaction
    {
        [DataMember]
        [DataAttribute("id", DataSetType.Read)]
        public string Id { get; protected internal set; }

        [DataMember]
        [DataAttribute("date", DataSetType.Read, Format = "date")]
        public DateTime Occurred { get; protected internal set; }

        [DataMember]
        [DataAttribute("effective", DataSetType.Read, Format = "date")]
        public DateTime? Effective { get; protected internal set; }

        [DataMember]
        [DataAttribute("ledger_type", DataSetType.Read)]
        public TransactionLedgerType LedgerType { get; protected internal set; }

        [DataMember]
        [DataAttribute("amount", DataSetType.Read, Format = "0.00")]
        public decimal Amount { get; protected internal set; }

        [DataMember]
        [DataAttribute("balance", DataSetType.Read, Format = "0.00")]
        public decimal? Balance { get; protected internal set; }

        [DataMember]
        [DataAttribute("status", DataSetType.Read)]
        public Enum<TransactionStatus> Status { get; protected internal set; }

        [DataMember]
        [DataProperty("type", DataSetType.Read)]
        public TransactionType Type { get; protected internal set; }

        [DataMember]
        [DataAttribute("desc", DataSetType.Read)]
        public string Description { get; protected internal set; }

        [DataMember]
        [DataAttribute("serial", DataSetType.Read)]
        public int? Serial { get; protected internal set; }

        [DataMember]
        [DataAttribute("image", DataSetType.Read)]
        public bool? HasImage { get; protected internal set; }

        #region Active UI
        /// <summary>
        /// Each style property is expression-bodied, so every read builds a new Style object. The
        /// public style selectors therefore hand out a fresh Style on each binding.
        /// </summary>
        private static Style TransactionTablePrimaryLine => new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("212121") },
                new Setter { Property = Label.FontFamilyProperty, Value = AppFont.Regular },
                new Setter { Property = Label.FontSizeProperty, Value = 14 }
            }
        };

        /// <summary>
        /// The pending variant sets both an italic typeface and FontAttributes.Italic, and uses its
        /// own hex text color.
        /// </summary>
        private static Style TransactionTablePrimaryLinePending => new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("666666") },
                new Setter { Property = Label.FontFamilyProperty, Value = AppFont.Italic },
                new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic },
                new Setter { Property = Label.FontSizeProperty, Value = 14 }
            }
        };

        /// <summary>
        /// Inherits color and family from the primary line through BasedOn and repeats the same
        /// font size. As a result, it renders the same as the primary line.
        /// </summary>
        private static Style TransactionTableSubText => new Style(typeof(Label))
        {
            BasedOn = TransactionTablePrimaryLine,
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = 14 }
            }
        };

        /// <summary>
        /// Pending sub-text inherits everything from the pending primary style and repeats its font
        /// size.
        /// </summary>
        private static Style TransactionTableSubTextPending => new Style(typeof(Label))
        {
            BasedOn = TransactionTablePrimaryLinePending,
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = 14 }
            }
        };

        
        /// <summary>
        /// Only Pending switches to the pending style; Posted, Rejected and any other status use
        /// the normal one. Description and amount share the primary-line styles, while status and
        /// balance use the sub-text styles.
        /// </summary>
        public Style DescriptionLabelStyle => (Status == TransactionStatus.Pending) ? TransactionTablePrimaryLinePending : TransactionTablePrimaryLine;

        public Style AmountLabelStyle => (Status == TransactionStatus.Pending) ? TransactionTablePrimaryLinePending : TransactionTablePrimaryLine;

        public Style StatusLabelStyle => (Status == TransactionStatus.Pending) ? TransactionTableSubTextPending : TransactionTableSubText;

        public Style BalanceTextStyle => (Status == TransactionStatus.Pending) ? TransactionTableSubTextPending : TransactionTableSubText;

        #endregion

        #region Properties


        /// <summary>
        /// Rejected transactions take the name of TransactionStatus.Posted, so a list grouped by
        /// this key places them among posted items. Every other status uses its own ToString text.
        /// </summary>
        public string Group => (Status == TransactionStatus.Rejected) ? TransactionStatus.Posted.ToString() : Status.ToString();

        /// <summary>
        /// Falls back to the type description when Description is null, empty or whitespace.
        /// Interpolation turns a null Type or a null type description into an empty string.
        /// </summary>
        public string DescriptionText => !string.IsNullOrWhiteSpace(Description) ? Description : $"{Type?.Description}";

        public bool IsTransactionTypeVisible => Type != null;

        public string TransactionTypeText => Type == null ? string.Empty : $"{Type.Description}";

        public bool IsRejectImageVisible => Status == TransactionStatus.Rejected;

        /// <summary>
        /// A null balance counts as not negative, and so does exactly zero.
        /// </summary>
        public bool IsNegativeBalance => Balance.HasValue && (Balance.Value < 0.00m);

        /// <summary>
        /// Requires both a negative balance and Posted status, so a negative Pending or Rejected
        /// row shows no bar.
        /// </summary>
        public bool IsRedBarVisible => IsNegativeBalance && Status == TransactionStatus.Posted;

        /// <summary>
        /// The color and font-attribute properties follow one rule: Pending gets the fixed hex
        /// color and italic. Every other status gets black, with bold for description and amount
        /// and no attributes for the status label.
        /// </summary>
        public Color DateTextColor => (Status == TransactionStatus.Pending) ? Color.FromHex("999999") : Color.Black;

        public FontAttributes DescriptionLabelAttribute => (Status == TransactionStatus.Pending) ? FontAttributes.Italic : FontAttributes.Bold;

        public Color DescriptionTextColor => (Status == TransactionStatus.Pending) ? Color.FromHex("999999") : Color.Black;

        public FontAttributes StatusLabelAttribute => (Status == TransactionStatus.Pending) ? FontAttributes.Italic : FontAttributes.None;

        public string StatusText
        {
            get
            {
                // Pending shows a fixed label; any other status shows the type's OFX category, or
                // an empty string when Type is null.
                var s = (Status == TransactionStatus.Pending) ? "Pending" : (Type == null ? string.Empty : Type.OfxCategory);
                // Rejected rows get one trailing space; for example, a Rejected row whose category
                // is X yields "X ".
                return s + (IsRejectImageVisible ? " " : string.Empty);
            }
        }

        /// <summary>
        /// Without a balance, the result is empty. Otherwise the formatted value gets a "Bal: "
        /// prefix only when the formatter returns non-blank text, so a formatted balance F becomes
        /// "Bal: F". Pending rows always return empty, even though the formatting still runs first.
        /// </summary>
        public string BalanceText
        {
            get
            {
                if (!Balance.HasValue)
                {
                    return string.Empty;
                }
                var s = CurrencyFormatter.ToCurrency(Balance.Value, false);
                if (!string.IsNullOrWhiteSpace(s))
                {
                    s = "Bal: " + s;
                }
                return (Status == TransactionStatus.Pending) ? string.Empty : s;
            }
        }

        /// <summary>
        /// Red only for a negative balance; null or non-negative balances use the fixed hex color.
        /// </summary>
        public Color BalanceTextColor => !IsNegativeBalance ? Color.FromHex("999999") : Color.Red;

        /// <summary>
        /// Uses the same formatter and flag as the balance text but always formats, regardless of
        /// Status.
        /// </summary>
        public string AmountText => CurrencyFormatter.ToCurrency(Amount, false);

        public FontAttributes AmountLabelAttribute => (Status == TransactionStatus.Pending) ? FontAttributes.Italic : FontAttributes.Bold;

        public Color AmountTextColor => (Status == TransactionStatus.Pending) ? Color.FromHex("999999") : Color.Black;

        public bool ShowRunningBalance { get; set; }
        #endregion
    }
}
