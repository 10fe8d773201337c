// Stand-in for the device's preferences and secure storage (see README): the preferences are a file
// of key/value pairs in the app's data folder, kept across runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly KeyValueFile Store = new KeyValueFile("preferences.xml");

        public static string Get(string key, string defaultValue)
        {
            return Store.Get(key) ?? defaultValue;
        }

        /// <summary>
        /// A stored value that is not a boolean reads as the default.
        /// </summary>
        public static bool Get(string key, bool defaultValue)
        {
            return bool.TryParse(Store.Get(key), out var value) ? value : defaultValue;
        }

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            Store.Set(key, value);
        }

        public static void Set(string key, bool value)
        {
            Store.Set(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The app only clears this store, so it holds nothing here.
    /// </summary>
    public static class SecureStorage
    {
        public static void RemoveAll()
        {
        }
    }

    /// <summary>
    /// Pairs of text kept in one XML file of FileSystem.AppDataDirectory, read on every call so
    /// that a change of the folder or of the file between calls is seen.
    /// </summary>
    sealed class KeyValueFile
    {
        readonly string _fileName;
        readonly object _gate = new object();

        public KeyValueFile(string fileName)
        {
            _fileName = fileName;
        }

        public string Get(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (_gate)
                return Read().TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (_gate)
            {
                var pairs = Read();
                if (value == null)
                    pairs.Remove(key);
                else
                    pairs[key] = value;
                Write(pairs);
            }
        }

        string FilePath => Path.Combine(FileSystem.AppDataDirectory, _fileName);

        Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return XDocument.Load(path).Root.Elements("entry")
                .ToDictionary(e => (string)e.Attribute("key"), e => e.Value);
        }

        void Write(Dictionary<string, string> pairs)
        {
            var path = FilePath;
            var document = new XDocument(new XElement("entries",
                pairs.Select(p => new XElement("entry", new XAttribute("key", p.Key), p.Value))));
            // Written beside the file and then put in its place, so a stop while writing leaves the
            // old file whole.
            var temporary = path + ".tmp";
            document.Save(temporary);
            if (File.Exists(path))
                File.Replace(temporary, path, null);
            else
                File.Move(temporary, path);
        }
    }
}
