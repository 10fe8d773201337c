// Stand-in for the image library's tint transformation (see README).
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Tints the image with HexColor ("#RRGGBB" or "#AARRGGBB"); EnableSolidColor paints every
    /// visible pixel in that colour instead of blending it.
    /// </summary>
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }

        public bool EnableSolidColor { get; set; }
    }
}
