/*
 * Contract for editing configuration by path: obtain nested writers, set, insert or remove
 * sections, and read back the resulting section.
 */
namespace Foundation.Configuration
{
    public interface IConfigurationWriter
    {
        IConfigurationSection GetConfiguration();

        void DeferReadOnly(bool shouldDefer);

        bool TryLocalWriter(string path, out IConfigurationWriter writer);

        /// <summary>
        /// createIfMissing names a section kind for a path that does not exist and may be null.
        /// </summary>
        IConfigurationWriter GetWriter(
            string path,
            int startIndex = 0,
            ConfigurationSectionType? createIfMissing = null);

        /// <summary>
        /// The Set and SetLocal overloads default their PathExists argument to Optional.
        /// </summary>
        void SetLocal(string path, IConfigurationSection? value, PathExists exists = PathExists.Optional);

        void Set(string path, IConfigurationSection? value, PathExists exists = PathExists.Optional);

        void Set(string path, int startIndex, IConfigurationSection? value, PathExists exists = PathExists.Optional);

        /// <summary>
        /// The insert position is optional in every Insert overload.
        /// </summary>
        void Insert(IConfigurationSection? value, int? index = null);

        void Insert(string path, IConfigurationSection? value, int? index = null);

        void Insert(string path, int startIndex, IConfigurationSection? value, int? index = null);

        bool Remove(string path, int startIndex = 0);

        bool RemoveLocal(string path);
    }
}
