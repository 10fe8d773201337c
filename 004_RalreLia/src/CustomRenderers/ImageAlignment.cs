/*
 * Defines two image alignment choices, Left and Right, with the fixed values 0 and 1.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace RalreLia.CustomRenderers
{
    /// <summary>
    /// Enum for ImageAlignment
    /// </summary>
    public enum ImageAlignment
    {
        Left=0,
        Right=1
    };
}
