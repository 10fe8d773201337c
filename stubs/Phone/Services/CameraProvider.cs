// Stand-in host: the phone's camera (ICameraProvider). Taking a picture asks the user at the host
// for an image file (`photo <file>` or `photo cancel`); decoding reads the file.
using System;
using System.IO;
using System.Threading.Tasks;
using RalreLia.Helpers.Camera;
using Xamarin.Forms;

namespace Phone.Services
{
    public sealed class CameraProvider : ICameraProvider
    {
        readonly Host host;

        public CameraProvider(Host host)
        {
            this.host = host;
        }

        public Task<CameraResult> TakePictureAsync()
        {
            var result = new TaskCompletionSource<CameraResult>();
            host.AskForPhoto("camera", path => result.SetResult(path == null ? null : DecodePictureFile(path)));
            return result.Task;
        }

        /// <summary>
        /// The picture, its path and its bytes as base 64 (the form the deposit sends).
        /// </summary>
        public CameraResult DecodePictureFile(string filePath)
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            return new CameraResult
            {
                Picture = ImageSource.FromFile(filePath),
                FilePath = filePath,
                Data = Convert.ToBase64String(bytes),
            };
        }
    }
}
