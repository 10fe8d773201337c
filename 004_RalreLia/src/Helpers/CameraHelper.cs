/*
 * Exposes a TakePicture command that captures a photo and raises ImageCaptured with a
 * CameraResult. On Android it uses the Media plugin and hands the saved file path to the provider
 * to decode. On other platforms the provider performs the whole capture.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using RalreLia.Helpers.Camera;

namespace RalreLia.Helpers
{
    public class CameraHelper
    {
        private ICameraProvider cameraProvider;
        public event EventHandler<CameraResult> ImageCaptured;

        /// <summary>
        /// This flag blocks repeated Android captures while one is pending, and the finally block
        /// resets it.
        /// </summary>
        bool _CommandActive = false;
        public ICommand TakePicture { get; set; }

        public CameraHelper(ICameraProvider cameraProvider)
        {
            if (cameraProvider == null)
            {
                throw new ArgumentNullException(nameof(cameraProvider));
            }

            TakePicture = new Command(async () => await TakePictureAsync());
            this.cameraProvider = cameraProvider;
        }

        private async Task TakePictureAsync()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (!_CommandActive)
                {
                    _CommandActive = true;

                    try
                    {
                        //https://github.com/jamesmontemagno/MediaPlugin
                        var oCM = Plugin.Media.CrossMedia.Current;
                        var options = new StoreCameraMediaOptions
                        {
                            Directory = "Sytador",
                            SaveToAlbum = false
                        };
                        var CapturedPicture = await oCM.TakePhotoAsync(options);
                        if (CapturedPicture != null)
                        {
                            CameraResult oResult = cameraProvider.DecodePictureFile(CapturedPicture.Path);

                            if (oResult != null)
                            {
                                // ImageCaptured is raised without a null check, so handlers must
                                // be attached before TakePicture runs.
                                ImageCaptured(this, oResult);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure, including capture or decoding, is swallowed and no event is
                        // raised.
                        return;
                    }
                    finally
                    {
                        _CommandActive = false;
                    }
                }
            }
            else
            {
                // This path has no _CommandActive guard, and its exceptions reach the command's
                // async lambda.
                CameraResult oResult = await cameraProvider.TakePictureAsync();

                if(oResult != null)
                {
                    ImageCaptured(this, oResult);
                }
            }
        }
    }
}
