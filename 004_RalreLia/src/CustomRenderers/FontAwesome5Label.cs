/*
 * An AppLabel preset to an 18-point, black FontAwesome5Solid font for showing icon glyphs.
 */
namespace RalreLia.CustomRenderers
{
    using Xamarin.Forms;

    public class FontAwesome5Label: AppLabel
    {
        public FontAwesome5Label()
        {
            this.FontSize = 18;
            this.FontFamily = "FontAwesome5Solid";
            this.TextColor = Color.Black;
        }
    }
}
