/*
 * Carries one camera capture: the displayable image, a file path and a data string.
 */
using Xamarin.Forms;

namespace RalreLia.Helpers.Camera
{
    public class CameraResult
    {
        public ImageSource Picture { get; set; }
        public string FilePath { get; set; }
        public string Data { get; set; }
    }
}
