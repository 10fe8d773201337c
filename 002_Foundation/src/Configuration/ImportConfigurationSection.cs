using Foundation.Serialization;
using System;

namespace Foundation.Configuration
{
    /// <summary>
    /// A configuration section that retrieves its values from another configuration source.
    /// </summary>
    [DataObject("reference")]
    public class ImportConfigurationSection : IConfigurationSection, IConfigurationProvider
    {
        private string _basePath;
        private string _importPath;

        private IConfigurationSection _section;
        private bool _imported;

        /// <summary>
        /// Constructs a new instance of this object type.
        /// </summary>
        public ImportConfigurationSection()
        { }

        /// <summary>
        /// Constructs a new instance of this object type.
        /// </summary>
        public ImportConfigurationSection(string path)
        {
            ImportPath = path;
        }

        /// <summary>
        /// The manager associated with this configuration section.
        /// </summary>
        public IConfigurationManager Manager { get; set; }

        /// <summary>
        /// The path at which to import the configuration data.
        /// </summary>
        [DataProperty("base_path")]
        public string BasePath
        {
            get { return _basePath; }
            set
            {
                if (IsLocked)
                {
                    throw LockRemovalManager.BuildLockedException();
                }

                _basePath = value?.Trim();
            }
        }

        /// <summary>
        /// The source path to pull the configuration data from.
        /// </summary>
        [DataProperty("import_path")]
        public string ImportPath
        {
            get { return _importPath; }
            set
            {
                if (IsLocked)
                {
                    throw LockRemovalManager.BuildLockedException();
                }

                _importPath = value?.Trim();
            }
        }

        /// <summary>
        /// Prevents setting a new import path.
        /// </summary>
        public bool IsLocked { get; private set; }

        /// <summary>
        /// IConfiguration provider interface.
        /// </summary>
        public virtual void RegisteredWith(IConfigurationManager manager)
        {
            Manager = manager;
        }

        /// <summary>
        /// IConfiguration provider interface.
        /// </summary>
        public virtual void WriteTo(IConfigurationWriter writer, IConfigurationEnvironment environment)
        {
            // The import registers itself at BasePath; the imported data is only read when the
            // section is first used.
            writer.Set(BasePath, this);
        }

        /// <summary>
        /// Initializes this configuration section.
        /// </summary>
        public IConfigurationSection Initialize()
        {
            if (_imported)
            {
                return _section;
            }

            // The flag is set before the manager's root is read, so a reentrant call during the
            // read gets the current, possibly null, section and does not recurse.
            _imported = true;

            var root = Manager?.GetConfigurationRoot();
            if (root == null)
            {
                _section = new ConfigurationDictionary();
            }
            else
            {
                // If the path is not found, an empty section is used instead.
                if (root.TryGetSection(ImportPath, out IConfigurationSection section))
                {
                    // copy the imported section at the path we are supposed to be writing to
                    _section = section?.Copy() ?? new ConfigurationDictionary();
                }
                else
                {
                    _section = new ConfigurationDictionary();
                }
            }

            return _section;
        }

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public IConfigurationSection Copy()
            => Initialize()?.Copy();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool IsReadOnly
        {
            get { return IsLocked; }
        }

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public DateTime? LastModified
        {
            get { return Initialize().LastModified; }
        }

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public ConfigurationSectionType SectionType
        {
            get { return Initialize().SectionType; }
        }

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public Type ValueType
        {
            get { return Initialize().ValueType; }
        }

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public object GetLocalValue()
            => Initialize()?.GetLocalValue();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public void MakeReadOnly()
            => Lock();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryLocalSection(string path, out IConfigurationSection section)
            => Initialize().TryLocalSection(path, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public object this[string path, int startIndex = 0, object defaultValue = null]
            => Initialize()[path, startIndex, defaultValue];

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public IConfigurationSection GetSection(string path, int startIndex = 0)
            => Initialize().GetSection(path, startIndex);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGetSection(string path, out IConfigurationSection section)
            => Initialize().TryGetSection(path, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGetSection(string path, int startIndex, out IConfigurationSection section)
            => Initialize().TryGetSection(path, startIndex, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public object GetValue(string path = null, int startIndex = 0, object defaultValue = null)
            => Initialize().GetValue(path, startIndex, defaultValue);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGetValue(string path, out object value)
            => Initialize().TryGetValue(path, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGetValue(string path, int startIndex, out object value)
            => Initialize().TryGetValue(path, startIndex, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public TValue Get<TValue>(string path = null, int startIndex = 0, TValue defaultValue = default(TValue))
            => Initialize().Get(path, startIndex, defaultValue);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGet<TValue>(string path, out TValue value)
            => Initialize().TryGet(path, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public bool TryGet<TValue>(string path, int startIndex, out TValue value)
            => Initialize().TryGet(path, startIndex, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public IConfigurationWriter GetConfigurationWriter()
            => Initialize().GetConfigurationWriter();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public ILockRemovalToken Lock()
        {
            // This section can't really be shared, so it's fine to auto-lock here

            IsLocked = true;
            // This section is only locked by setting its flag, so there is no token to hand back
            // and the manager skips it when releasing.
            return null; // there's only one instance of this type, doesn't need lock removal
        }
    }
}
