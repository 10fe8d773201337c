/*
 * Renders CustomWebView elements on Android by setting up the native WebView once an element is
 * attached. Pages fit the screen width, zoom works with built-in controls, JavaScript runs, and
 * the element's Uri is loaded.
 */
using System;

using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using RalreLia;
using RalreLia.Droid;

[assembly: ExportRenderer(typeof(RalreLia.CustomWebView), typeof(CustomWebViewRenderer))]
namespace RalreLia.Droid
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        Context context;
        public CustomWebViewRenderer(Context _context) : base(_context)
        {
            this.context = _context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // Runs only when a new element is attached; the element is cast to CustomWebView, the
            // type this renderer is exported for.
            if (Element != null && e.NewElement != null)
            {
                var element = Element as CustomWebView;
                Control.Settings.LoadWithOverviewMode = true;
                Control.Settings.UseWideViewPort = true;
                Control.Settings.SetSupportZoom(true);
                Control.Settings.BuiltInZoomControls = true;
                Control.Settings.JavaScriptEnabled = true;
                Control.LoadUrl(element.Uri);
            }
        }
    }
}
