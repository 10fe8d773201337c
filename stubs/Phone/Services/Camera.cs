// Stand-in host: the phone's camera as the media plugin sees it (CrossMedia.Current). Taking a
// photo asks the user at the host for an image file (`photo <file>` or `photo cancel`); the file is
// copied into the app's picture folder, as the camera app saves its photo there.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Phone.Services
{
    public sealed class Camera : IMedia
    {
        readonly Host host;

        public Camera(Host host)
        {
            this.host = host;
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var result = new TaskCompletionSource<MediaFile>();
            host.AskForPhoto("camera", path =>
            {
                if (path == null)
                {
                    result.SetResult(null);
                    return;
                }

                string folder = Path.Combine(host.DataFolder, "Pictures", options?.Directory ?? string.Empty);
                Directory.CreateDirectory(folder);
                string saved = Path.Combine(folder, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + Path.GetExtension(path));
                File.Copy(path, saved);
                result.SetResult(new MediaFile(saved));
            });
            return result.Task;
        }
    }
}
