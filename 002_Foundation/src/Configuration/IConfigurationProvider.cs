/*
 * Contract for a configuration source. It is serialized with a type field named type and falls
 * back to UnknownConfigurationSource.
 */
namespace Foundation.Configuration
{
    using Foundation.Serialization;

    [DataObject(TypeField = "type", DefaultType = typeof(UnknownConfigurationSource))]
    public interface IConfigurationProvider
    {
        bool IsLocked
        {
            get;
        }

        string? BasePath
        {
            get;
            set;
        }

        void RegisteredWith(IConfigurationManager manager);
        /// <summary>
        /// Takes the environment alongside the writer it writes into.
        /// </summary>
        void WriteTo(
            IConfigurationWriter writer,
            IConfigurationEnvironment environment);
        ILockRemovalToken Lock();
    }
}
