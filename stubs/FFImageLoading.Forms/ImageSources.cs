// Stand-in for the image library's image sources (see README): an image embedded as a resource of
// an assembly, and the converter that reads "resource://", web and file sources from text.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image stored as a manifest resource, e.g. "RalreLia.Resources.Images.card.svg".
    /// </summary>
    public class EmbeddedResourceImageSource : ImageSource
    {
        public EmbeddedResourceImageSource(string resourceName, Assembly assembly)
        {
        }

        /// <summary>
        /// "resource://Name"; the assembly holding the resource is not named.
        /// </summary>
        public EmbeddedResourceImageSource(Uri uri)
        {
        }
    }

    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            value = value.Trim();
            if (Uri.TryCreate(value, UriKind.Absolute, out var uri))
            {
                if (uri.Scheme.Equals("resource", StringComparison.OrdinalIgnoreCase))
                    return new EmbeddedResourceImageSource(uri);
                if (uri.Scheme != Uri.UriSchemeFile)
                    return ImageSource.FromUri(uri);
            }
            return ImageSource.FromFile(value);
        }
    }
}
