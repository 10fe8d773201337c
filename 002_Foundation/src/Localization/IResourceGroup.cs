/*
 * Group of localized strings looked up by name and culture, through the indexer or GetValue.
 */
using Foundation.Serialization;

namespace Foundation.Localization {
    [DataObject("catalog",DefaultType = typeof(ResourceGroup))]
    public interface IResourceGroup
    {
        string this[string name,string culture] { get; }
        string GetValue(string name,string culture);
    }
}
