using System.Threading.Tasks;

namespace RalreLia.Helpers.Camera
{
    /// <summary>
    /// Camera access is kept behind an interface so each platform supplies its own capture and
    /// decoding.
    /// </summary>
    public interface ICameraProvider
    {
        ///<summary>
        /// Will allow user to take a pic and return the byte array and a inform if the image was or not resize.
        ///</summary>
        Task<CameraResult> TakePictureAsync();

        ///<summary>
        /// Will decode a local file to a byte array
        ///</summary>
        /// <param name="filePath">
        /// the path of the file
        /// </param>
        /// <returns>
        /// A cameraResult with a byteArray.
        /// </returns>
        CameraResult DecodePictureFile(string filePath);
    }
}
