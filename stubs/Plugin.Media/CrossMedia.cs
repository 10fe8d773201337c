// Stand-in for the media plugin (see README): taking a photo through a camera the host supplies.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        /// <summary>
        /// Sub-folder of the app's storage the photo is saved in.
        /// </summary>
        public string Directory { get; set; }

        /// <summary>
        /// Whether a copy also goes to the device's photo album.
        /// </summary>
        public bool SaveToAlbum { get; set; }
    }

    /// <summary>
    /// A photo taken: the file it was saved to.
    /// </summary>
    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IMedia
    {
        /// <summary>
        /// Null when the user took no photo.
        /// </summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static IMedia _current;

        /// <summary>
        /// The camera the host set; reading it before one is set fails, as on a platform the
        /// plugin does not support.
        /// </summary>
        public static IMedia Current
        {
            get => _current ?? throw new NotImplementedException("No camera has been set on this device.");
            set => _current = value;
        }
    }
}
