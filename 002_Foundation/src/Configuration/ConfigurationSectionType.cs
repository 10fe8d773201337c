/*
 * Section kinds reported by IConfigurationSection.SectionType.
 */
namespace Foundation.Configuration
{
    public enum ConfigurationSectionType
    {
        Dictionary, List, Value
    }
}
