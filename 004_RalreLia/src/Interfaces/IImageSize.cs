/*
 * Contract returning the Xamarin.Forms Size of an image file given its path.
 */
using Xamarin.Forms;

namespace RalreLia.Interfaces
{
    public interface IImageSize
    {
        Size GetImageSize(string sImageFile);
    }
}
