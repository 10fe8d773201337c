/*
 * Maps six font weights and styles to Roboto typeface names through static read-only properties.
 * Each property returns a private const string, so callers can read the names but cannot change
 * them.
 */
namespace RalreLia
{
    public static class AppFont
    {
        const string TypefaceRegular = "Roboto-Regular";
        const string TypefaceMedium = "Roboto-Medium";
        const string TypefaceItalic = "Roboto-Italic";
        const string TypefaceLight = "Roboto-Light";
        const string TypefaceBold = "Roboto-Bold";
        const string TypefaceBlack = "Roboto-Black";

        public static string Regular { get { return AppFont.TypefaceRegular; } }
        public static string Medium { get { return AppFont.TypefaceMedium; } }
        public static string Italic { get { return AppFont.TypefaceItalic; } }
        public static string Light{ get { return AppFont.TypefaceLight; } }
        public static string Bold { get { return AppFont.TypefaceBold; } }
        public static string Black { get { return AppFont.TypefaceBlack; } }
    }
}
