/*
 * Static entry point for resource catalogs. Init reads a catalog from configuration at the given
 * path and falls back to an empty directory-based catalog; it returns the catalog without
 * assigning Default. The extension methods substitute a default message when a lookup returns
 * null.
 */
using System.Globalization;
using Foundation.Configuration;

namespace Foundation.Localization
{
    public static class ResourceCatalog
    {
        public static IResourceCatalog Default { get; set; }

        public static  IResourceCatalog Init(IConfigurationManager configuration, string path = "resources")
        {
            if (!configuration.GetConfigurationRoot().TryGet(path, out IResourceCatalog catalog) || catalog is null)
            {
                catalog = new DirectoryBasedResourceCatalog();
            }
            return catalog;
        }

        public static string Get(this IResourceCatalog catalog, string name, string resource, string culture, string defaultMessage) => catalog.Get(name, resource, culture) ?? defaultMessage;

        /// <summary>
        /// Uses the current culture's name, such as "de-DE". The invariant culture's name is "".
        /// </summary>
        public static string GetForCurrentCulture(this IResourceCatalog catalog, string name, string resource, string defaultMessage = null)
            => catalog.Get(name, resource, CultureInfo.CurrentCulture?.Name, defaultMessage);
    }
}
