// Stand-in for the device's file system paths (see README).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// The app's private data folder: the folder named by the RALRELIA_DATA environment
        /// variable, else .ralrelia in the user's home folder. Created on first use.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("RALRELIA_DATA");
                if (string.IsNullOrWhiteSpace(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ralrelia");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
