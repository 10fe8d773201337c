/*
 * Data and a label type for text with clickable links. The data is content plus link ranges, and
 * URLLabel raises ClickedUrl with the chosen range.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalreLia.CustomRenderers.Labels
{
    public class UrlClickableContent
    {
        public string Content { get; set; }
        public List<UrlRange> Links { get; set; }
    }

    public class UrlRange
    {
        public string Link { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
    }

    public class UrlClickEventArgs : EventArgs
    {
        public UrlRange ClickedUrl { get; set; }
    }

    public class URLLabel : Label
    {
        public static readonly BindableProperty UrlContentProperty =
      BindableProperty.Create(nameof(UrlContent), typeof(UrlClickableContent), typeof(URLLabel), null, BindingMode.Default);

        public UrlClickableContent UrlContent
        {
            get => (UrlClickableContent)GetValue(UrlContentProperty);
            set
            {
                // Skips SetValue and notification when the same instance is assigned again;
                // equality here is by reference.
                if (UrlContent == value) return;

                SetValue(UrlContentProperty, value);
                OnPropertyChanged(nameof(UrlContent));
            }
        }

        public event EventHandler<UrlClickEventArgs> ClickedUrl;

        public string LinkHexColor;

        /// <summary>
        /// Wraps the range in new event args; with no subscribers the call does nothing.
        /// </summary>
        public void RaiseClickedUrl(UrlRange url) => ClickedUrl?.Invoke(this, new UrlClickEventArgs { ClickedUrl = url });

        public URLLabel() : base()
        {
            // Link color starts as ColorResources.BrightGreen. Because it is a public field, it
            // can be reassigned after construction.
            LinkHexColor = ColorResources.BrightGreen;
        }

    }
}
