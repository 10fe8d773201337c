/*
 * Contract for a node in a configuration tree; SectionType says whether the node is a dictionary,
 * a list or a single value. Lookups take a path plus a startIndex. The Try forms report success
 * through a bool and an out value, and Get<TValue> returns a typed value with a fallback. Changes
 * go through the writer that GetConfigurationWriter returns.
 */
namespace Foundation.Configuration
{
    using System;
    using Foundation.Serialization;

    /// <summary>
    /// The attribute names ConfigurationDictionary and ConfigurationCollection as the default
    /// concrete types.
    /// </summary>
    [DataObject("configuration_section", DefaultDictionary = typeof(ConfigurationDictionary), DefaultCollection = typeof(ConfigurationCollection))]
    public interface IConfigurationSection
    {
        bool IsReadOnly { get; }

        DateTime? LastModified { get; }

        ConfigurationSectionType SectionType
        {
            get;
        }

        Type? ValueType
        {
            get;
        }

        object? GetLocalValue();
        void MakeReadOnly();

        /// <summary>
        /// Unlike TryGetSection, TryLocalSection takes no startIndex.
        /// </summary>
        bool TryLocalSection(string path, out IConfigurationSection? section);

        /// <summary>
        /// Takes the same arguments as GetValue.
        /// </summary>
        object? this[string path, int startIndex = 0, object? defaultValue = null]
        {
            get;
        }

        IConfigurationSection? GetSection(string path, int startIndex = 0);

        bool TryGetSection(string path, out IConfigurationSection? section);

        bool TryGetSection(string path, int startIndex, out IConfigurationSection? section);

        object? GetValue(
            string? path = null,
            int startIndex = 0,
            object? defaultValue = null);

        bool TryGetValue(string path, out object? value);

        bool TryGetValue(string path, int startIndex, out object? value);

        TValue? Get<TValue>(
            string? path = null,
            int startIndex = 0,
            TValue? defaultValue = default
        );

        bool TryGet<TValue>(string path, out TValue? value);

        bool TryGet<TValue>(string path, int startIndex, out TValue? value);

        IConfigurationWriter GetConfigurationWriter();

        IConfigurationSection Copy();
    }
}
