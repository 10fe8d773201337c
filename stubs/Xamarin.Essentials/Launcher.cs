// Stand-in for the device's launcher and browser (see README): nothing is opened on this machine;
// each address the app asks to open is recorded, in order, for the host to read and show.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        static readonly OpenedList Opened = new OpenedList();

        /// <summary>
        /// Every address given to OpenAsync (mail, maps, web...), oldest first.
        /// </summary>
        public static IReadOnlyList<Uri> OpenedUris => Opened.Items;

        public static Task OpenAsync(Uri uri)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        External
    }

    public static class Browser
    {
        static readonly OpenedList Opened = new OpenedList();

        /// <summary>
        /// Every address given to OpenAsync, oldest first.
        /// </summary>
        public static IReadOnlyList<Uri> OpenedUris => Opened.Items;

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    sealed class OpenedList
    {
        readonly List<Uri> _items = new List<Uri>();

        public IReadOnlyList<Uri> Items
        {
            get { lock (_items) return _items.ToArray(); }
        }

        public void Add(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            lock (_items)
                _items.Add(uri);
        }
    }
}
