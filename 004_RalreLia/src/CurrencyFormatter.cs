/*
 * Extension methods turn decimal and nullable decimal amounts into two-decimal currency text using
 * a copy of the en culture's number format. Options add a leading plus or drop the dollar sign.
 * All four overloads funnel into formatIt, and a null amount becomes an empty string.
 */
using System;
using System.Globalization;


namespace RalreLia
{
    public static class CurrencyFormatter
    {
        public static string ToCurrency(this decimal value)
        {
            return formatIt(value, false, true);
        }

        public static string ToCurrency(this decimal? value)
        {
            if (value != null)
                return formatIt(value.Value, false, true);

            return ("");
        }

        public static string ToCurrency(this decimal value, bool bShowPlusSign = false, bool bShowDollar = true)
        {
            return formatIt(value, bShowPlusSign, bShowDollar);
        }

        public static string ToCurrency(this decimal? value, bool bShowPlusSign = false, bool bShowDollar = true)
        {
            if (value != null)
                return formatIt(value.Value, bShowPlusSign, bShowDollar);

            return ("");
        }

        private static string formatIt(decimal value, bool bShowPlusSign, bool bShowDollar)
        {
            // A culture's NumberFormat is read-only, so it is cloned first; setting
            // CurrencyNegativePattern on the original would throw.
            NumberFormatInfo provider = (NumberFormatInfo)CultureInfo.GetCultureInfo("en").NumberFormat.Clone();

            // Pattern 1 puts the minus before the symbol, so -5.5 gives -$5.50 rather than a
            // parenthesised form.
            provider.CurrencyNegativePattern = 1;
            string sReplace = string.Format("{0}", value.ToString("C2", provider));

            // Negative results start with a minus, so they never get a plus. With the flag set,
            // 5.5 gives +$5.50, while -5.5 stays -$5.50.
            if (bShowPlusSign && sReplace.IndexOf("$") == 0) //only add a plus if there is a dollar sign at the front
                sReplace = "+" + sReplace;

            // Removal runs after the plus step, so 5.5 with both options gives +5.50.
            if (!bShowDollar)
                sReplace = sReplace.Replace("$", string.Empty);

            return sReplace;
        }
    }
}
