/*
 * Catalog of named resource groups that deserializes as DirectoryBasedResourceCatalog by default;
 * lookups return a group by name, or a string directly by group, resource and culture.
 */
using Foundation.Serialization;

namespace Foundation.Localization {
    [DataObject("resources",DefaultType = typeof(DirectoryBasedResourceCatalog))]
    public interface IResourceCatalog
    {
        IResourceGroup this[string name] { get; }
        string this[string name,string resource,string culture] { get; }
        IResourceGroup Get(string name);
        string Get(string name,string resource,string culture);
    }
}
