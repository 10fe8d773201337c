/*
 * Builds a two-layer icon from the duotone icon font. Two labels overlap in one Grid cell and
 * share a font, size and alignment, and setting Icon fills both layers from one hex code.
 */
using System.Globalization;
using Xamarin.Forms;

namespace RalreLia.CustomRenderers
{
    /// <summary>
    /// A Font Awesome duotone glyph: the secondary layer (code point 0x100000 above the icon's)
    /// drawn under the primary layer, each with its own color and opacity. Icon is the glyph's
    /// code in hex, e.g. "f030"; text that is not hex is shown as it is.
    /// </summary>
    public class DuoToneIcon : Grid
    {
        private readonly Label primary;
        private readonly Label secondary;
        private string icon;

        public DuoToneIcon()
        {
            // Both layers use the same font; only their code points differ.
            var fontFamily = FontAwesome5Helper.FontAwesome5FontName("FontAwesome5DuotoneSolid");
            // Added first, so the primary label added next draws on top of it. It starts at 0.4
            // opacity.
            secondary = new Label { FontFamily = fontFamily, Opacity = 0.4, InputTransparent = true };
            primary = new Label { FontFamily = fontFamily, InputTransparent = true };
            Children.Add(secondary);
            Children.Add(primary);
        }

        public string Icon
        {
            get => icon;
            set
            {
                icon = value;
                // For "f030" the parsed code is 0xF030 (61488), so the secondary layer gets
                // 0x10F030.
                if (!string.IsNullOrEmpty(value) && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                {
                    primary.Text = char.ConvertFromUtf32(code);
                    secondary.Text = char.ConvertFromUtf32(0x100000 + code);
                }
                else
                {
                    // Text that is not hex goes to the primary label only, and the secondary is
                    // cleared so nothing overlaps it.
                    primary.Text = value;
                    secondary.Text = null;
                }
            }
        }

        public double IconSize
        {
            // Reading the primary's size is enough because this setter always gives both layers
            // the same value.
            get => primary.FontSize;
            set
            {
                primary.FontSize = value;
                secondary.FontSize = value;
            }
        }

        public Color PrimaryColor
        {
            get => primary.TextColor;
            set => primary.TextColor = value;
        }

        public Color SecondaryColor
        {
            get => secondary.TextColor;
            set => secondary.TextColor = value;
        }

        public double PrimaryOpacity
        {
            get => primary.Opacity;
            set => primary.Opacity = value;
        }

        public double SecondaryOpacity
        {
            get => secondary.Opacity;
            set => secondary.Opacity = value;
        }

        public TextAlignment HorizontalIconAlignment
        {
            // Read from the primary only; the setter keeps both layers aligned the same way.
            get => primary.HorizontalTextAlignment;
            set
            {
                primary.HorizontalTextAlignment = value;
                secondary.HorizontalTextAlignment = value;
            }
        }
    }
}
