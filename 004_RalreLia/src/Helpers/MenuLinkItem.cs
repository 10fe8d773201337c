/*
 * Pairs a menu name with a delegate that returns a ContentPage, instead of holding a page
 * instance.
 */
using System;
using Xamarin.Forms;

namespace RalreLia.Helpers
{
    public class MenuLinkItem
    {
        public string Name { get; set; }
        public Func<ContentPage> PageFn { get; set; }

        public MenuLinkItem(string name, Func<ContentPage> pageFn)
        {
            Name = name;
            PageFn = pageFn;
        }

    }
}
