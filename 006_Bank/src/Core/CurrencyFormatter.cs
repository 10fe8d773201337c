/*
 * Extension methods that turn a decimal or nullable decimal into two-decimal currency text with a
 * leading minus for negatives and an optional plus sign; both overloads go through formatIt.
 */
using System;
using System.Globalization;

namespace Core
{
    public static class CurrencyFormatter
    {
        public static string ToCurrency(this decimal value, bool bShowPlusSign = false)
        {
            return formatIt(value, bShowPlusSign);
        }

        public static string ToCurrency(this decimal? value, bool bShowPlusSign = false)
        {
            // A null value gives the empty string, not a formatted zero.
            if (value != null) return formatIt(value.Value, bShowPlusSign);
            return "";
        }

        private static string formatIt(decimal value, bool bShowPlusSign)
        {
            // Works on a copy of the "en" culture's number format, built anew on each call, so the
            // pattern change below never alters the culture object itself.
            NumberFormatInfo c = (NumberFormatInfo)new CultureInfo("en").NumberFormat.Clone();
            // Pattern 1 puts the minus before the symbol, so with a "$" symbol -3.456 becomes
            // "-$3.46".
            c.CurrencyNegativePattern = 1;

            string snapshot = string.Format("{0}", value.ToString("C2", c));

            // A plus is added only when the text starts with "$". Negatives, which start with "-",
            // never get one; a value of 5 becomes "+$5.00".
            if (bShowPlusSign && snapshot.IndexOf("$") == 0)
                snapshot = "+" + snapshot;

            return snapshot;
        }
    }
}
