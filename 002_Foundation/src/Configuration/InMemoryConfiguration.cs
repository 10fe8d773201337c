/*
 * A configuration provider that holds a tree of nested string-keyed maps and lists and writes it
 * into an IConfigurationWriter. WriteTo first detaches the providers pulled in on the previous
 * pass, then writes the content, optionally under BasePath. Maps go through WriteMap, which
 * applies $import sources, then each ordinary key, then $finalize sources; lists go through
 * WriteList. Keys that start with a registered prefix are handed to the KeyPrefixes handlers,
 * which can import other providers or expand paths and environment variables. Each imported
 * provider is recorded in ExternalSources, registered with the same Manager and writes into the
 * same writer.
 */
using Foundation.Serialization;
using System;
using System.Collections.Generic;

namespace Foundation.Configuration
{
    [DataObject("in_memory")]
    public class InMemoryConfiguration : IConfigurationProvider
    {
        /// <summary>
        ///     Key whose value describes external configuration sources applied before the other entries of a map.
        /// </summary>
        private static readonly string _initKey = "$import";
        /// <summary>
        ///     Key whose value describes external configuration sources applied after the other entries of a map.
        /// </summary>
        private static readonly string _finalKey = "$finalize";

        #region Fields
        /// <summary>
        /// Holds either an IDictionary&lt;string, object&gt; or an IEnumerable&lt;object&gt;.
        /// WriteTo ignores any other shape and writes nothing when it is null.
        /// </summary>
        private object _content;
        private IKeyPrefixHandlers _prefixes;
        private string _basePath;
        private readonly object _syncRoot = new object();

        private LockRemovalManager? _lockManager;
        /// <summary>
        /// The token taken on KeyPrefixes when this configuration is locked; Unlock releases it.
        /// </summary>
        private ILockRemovalToken _prefixLock;
        #endregion

        #region Constructors
        /// <summary>
        /// Installs the table from the virtual SetupDefaultPrefixes, so a derived override decides
        /// the starting prefixes. Content stays null until a constructor or Update supplies it.
        /// </summary>
        public InMemoryConfiguration()
        {
            KeyPrefixes = SetupDefaultPrefixes();
        }

        public InMemoryConfiguration(IDictionary<string, object> content) : this()
        {
            _content = content;
        }

        public InMemoryConfiguration(IEnumerable<object> content) : this()
        {
            _content = content;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set by RegisteredWith. While it is null, Invalidate has nothing to notify.
        /// </summary>
        public IConfigurationManager? Manager
        {
            get;
            protected set;
        }

        /// <summary>
        ///     An association of keys to an action to invoke when defining key-value pairs
        /// </summary>
        public IKeyPrefixHandlers KeyPrefixes
        {
            get => _prefixes;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                _prefixes = value;
            }
        }

        /// <summary>
        ///     If provided, then the content will be inserted below this point in the configurations tree. A technique for
        ///     using external data to extend the base configurations.
        /// </summary>
        [DataProperty("base_path")]
        public string? BasePath
        {
            get => _basePath;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                // Compares the trimmed value ordinally, so "app " after "app" counts as unchanged
                // and raises no Invalidate. Any real change notifies the manager.
                if (!String.Equals(_basePath, value?.Trim()))
                {
                    _basePath = value?.Trim();
                    Invalidate();
                }
            }
        }

        /// <summary>
        ///     Enable/disable import commands
        /// </summary>
        [DataProperty("allow_import")]
        public bool AllowImport
        {
            get => _allowImport;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                // Invalidates only when the flag actually flips.
                if (_allowImport != value)
                {
                    _allowImport = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        ///     External files read into this configuration (an inheritence)
        /// </summary>
        public ConfigurationProviderCollection ExternalSources
        {
            // Filled during WriteTo each time a provider is imported, and emptied and detached at
            // the start of the next WriteTo.
            get;
            protected set;
        } = new ConfigurationProviderCollection();

        private bool _allowImport = true;
        #endregion

        #region Methods
        public virtual void RegisteredWith(IConfigurationManager manager)
        {
            Manager = manager;
        }

        public virtual void Invalidate()
        {
            Manager?.Invalidate();
        }

        /// <summary>
        /// Replaces the content. suppressInvalidate lets a caller swap the content without
        /// notifying the manager; PhysicalFileConfiguration uses this while it is already inside
        /// WriteTo.
        /// </summary>
        protected virtual void Update(IDictionary<string, object> content, bool suppressInvalidate)
        {
            _content = content;

            if (suppressInvalidate == false)
                Invalidate();
        }

        protected virtual void Update(IEnumerable<object> content, bool suppressInvalidate)
        {
            _content = content;

            if (suppressInvalidate == false)
                Invalidate();
        }

        /// <summary>
        ///     Write all of the configuration data into the provided configuration writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="environment"></param>
        public virtual void WriteTo(IConfigurationWriter writer, IConfigurationEnvironment environment)
        {
            // Null content returns before ResetExternalSources, so the sources from an earlier
            // pass stay registered.
            if (_content == null)
                return;

            // Clear the external sources so they don't overflow into the next iteration
            ResetExternalSources();

            if (_content is IDictionary<string, object> map)
            {
                // With a BasePath, writing goes to a writer obtained for that path with a
                // dictionary section type. The list branch below does the same with a list section
                // type.
                if (String.IsNullOrWhiteSpace(BasePath) == false)
                    writer = writer.GetWriter(BasePath, 0, ConfigurationSectionType.Dictionary);

                WriteMap(writer, environment, map);
            }
            else if (_content is IEnumerable<object> list)
            {
                if (String.IsNullOrWhiteSpace(BasePath) == false)
                    writer = writer.GetWriter(BasePath, 0, ConfigurationSectionType.List);

                WriteList(writer, environment, list);
            }
        }

        /// <summary>
        ///     Unregister each other configuration provider
        /// </summary>
        protected virtual void ResetExternalSources()
        {
            // Each old source is first given a null manager and then disposed if it is disposable,
            // before the list is cleared.
            foreach (var source in ExternalSources)
            {
                source.RegisteredWith(null);

                if (source is IDisposable disp)
                    disp.Dispose();
            }

            // Now, just clear the list
            ExternalSources.Clear();
        }

        /// <summary>
        ///     Recursively write the values of the content object
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="environment"></param>
        /// <param name="map"></param>
        protected virtual void WriteMap(IConfigurationWriter writer, IConfigurationEnvironment environment,
            IDictionary<string, object> map)
        {
            // First, check for any init statements in the initialization section
            if (AllowImport && map.TryGetValue(_initKey, out var instructions))
                ApplyExternalConfiguration(     writer, environment, instructions);

            // Write all other objects as well
            foreach (var pair in map)
            {

                // Skips $import and $finalize case-insensitively and any key a prefix handler
                // claims. Every other value becomes a section built recursively, so {"db":
                // {"host": "x"}} puts a ConfigurationDictionary holding "host" under "db".
                if (!String.Equals(pair.Key, _initKey, StringComparison.OrdinalIgnoreCase) &&
                    !String.Equals(pair.Key, _finalKey, StringComparison.OrdinalIgnoreCase) &&
                    !CheckInlineReference(writer, environment, pair.Key, pair.Value))
                {
                    var section = BuildSection(environment, pair.Value);
                    writer.SetLocal(pair.Key, section);
                }
            }

            // Finally, check for any init statements in the initialization section
            if (AllowImport && map.TryGetValue(_finalKey, out  instructions))
                ApplyExternalConfiguration(writer, environment, instructions);
        }

        /// <summary>
        /// "@" imports an ImportConfigurationSection, "#" loads a JSON file, "~" expands a file
        /// path and "?" expands environment variables. The "@" and "#" handlers accept either a
        /// string shorthand or a map describing a provider.
        /// </summary>
        protected virtual IKeyPrefixHandlers SetupDefaultPrefixes()
        {
            return new KeyPrefixHandlers
            {
                {"@", (IConfigurationWriter w, IConfigurationEnvironment e, string k, object v) =>  ApplyInlineReference(w, e, k, v, "@", (path) => new ImportConfigurationSection() {  ImportPath=path }) },
                {"#", (IConfigurationWriter w, IConfigurationEnvironment e, string k, object v) =>  ApplyInlineReference(w, e, k, v, "#", (path) => new JsonFileConfiguration(path)) },
                {"~", (IConfigurationWriter w, IConfigurationEnvironment e, string k, object v) =>  ExpandFilePath(w, e, k, v) },
                {"?", (IConfigurationWriter w, IConfigurationEnvironment e, string k, object v) =>  ExpandEnvironmentVariables(w, e, k, v) },
            };
        }

        /// <summary>
        /// Tries each prefix the key starts with (ignoring case). The first handler that returns
        /// true claims the key. A handler that returns false lets the scan go on, and if none
        /// claims the key, WriteMap writes it as an ordinary value with its prefix still in place.
        /// </summary>
        protected virtual bool CheckInlineReference(IConfigurationWriter writer, IConfigurationEnvironment environment, string key, object value)
        {
            if (KeyPrefixes == null)
                return false;

            foreach(var pair in KeyPrefixes)
            {
                if (key.StartsWith(pair.Key, StringComparison.OrdinalIgnoreCase) && pair.Value(writer, environment, key, value))
                    return true;
            }

            return false;
        }

        protected virtual bool ExpandEnvironmentVariables(IConfigurationWriter writer, IConfigurationEnvironment environment, string key, object value)
        {
            // Only string values are expanded. Any other value returns false, so the key falls
            // back to being written unchanged.
            if(value is string str)
            {
                str = environment.ExpandEnvironmentVariables(str);

                var config = new ConfigurationValue(str);

                key = RemoveLeadingSymbol(key, "~");

                writer.SetLocal(key, config);

                return true;
            }

            return false;
        }

        protected virtual bool ExpandFilePath(IConfigurationWriter writer, IConfigurationEnvironment environment, string key, object value)
        {
            if(value is string str)

            {
                // Resolves against environment.WorkingDirectory, which PhysicalFileConfiguration
                // sets to its file's folder, so a relative path in a file resolves next to that
                // file. For example, "~log" with "out.txt" is written as key "log" holding the
                // expanded path.
                str = environment.ExpandFilePath(str, environment.WorkingDirectory);

                var config = new ConfigurationValue(str);

                key = RemoveLeadingSymbol(key, "~");

                writer.SetLocal(key, config);

                return true;
            }

            return false;
        }

        protected virtual bool ApplyInlineReference(IConfigurationWriter writer, IConfigurationEnvironment environment, string key, object value, string symbol, Func<string, IConfigurationProvider> quickSetup)
        {
            IConfigurationProvider? provider;

            // A string value is the shorthand path passed to quickSetup; any other value is
            // deserialized as a full provider description.
            if (value is string str)
            {
                provider = quickSetup(str);
            }
            else
            {
                provider = MapDeserializer.Deserialize<IConfigurationProvider>(value);
            }


            // Returns false when no provider results, so the key is written as an ordinary value
            // instead.
            if (provider == null)
                return false;

            key = RemoveLeadingSymbol(key, symbol);
            ApplyConfigurationReference(writer, environment, key, provider);

            return true;
        }

        protected virtual string RemoveLeadingSymbol(string key, string symbol)
        {
            // Drops as many leading characters as symbol has, without checking them. Callers reach
            // this only after CheckInlineReference has matched the prefix, so "#db" becomes "db".
            return key.Substring(symbol.Length);
        }

        /// <summary>
        ///     Recursively write the values of the content collection
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="environment"></param>
        /// <param name="list"></param>
        protected virtual void WriteList(IConfigurationWriter writer, IConfigurationEnvironment environment,
            IEnumerable<object> list)
        {
            // Appends each element in order. List elements get no prefix handling themselves, but
            // maps nested inside them still go through WriteMap via BuildSection.
            foreach (object value in list)
            {
                var section = BuildSection(environment, value);

                writer.Insert(section);
            }
        }

        /// <summary>
        ///     Build an appropriate configuration section from the given value
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual IConfigurationSection BuildSection(IConfigurationEnvironment environment, object value)
        {
            // The recursion builds a fresh dictionary or collection section, so imports and
            // prefixes inside a nested map write into that nested section.
            if(value is IDictionary<string,object> map)
            {
                var dictionary = new ConfigurationDictionary();
                WriteMap(dictionary, environment, map);
                return dictionary;
            }

            if(value is IEnumerable<object> arr)
            {
                var list = new ConfigurationCollection();
                WriteList(list, environment, arr);
                return list;
            }

            // Strings implement IEnumerable<char>, not IEnumerable<object>, so they fall through
            // to here as plain values, as do numbers and booleans.
            return new ConfigurationValue(value);
        }
        #endregion

        #region Inheritence

        private void ApplyConfigurationReference(IConfigurationWriter writer, IConfigurationEnvironment environment, string? key, IConfigurationProvider provider)
        {
            if (String.IsNullOrWhiteSpace(provider.BasePath))
                provider.BasePath = key;

            ExternalSources.Add(provider);
            provider.RegisteredWith(Manager);
            provider.WriteTo(writer, environment);
        }

        protected virtual void ApplyExternalConfiguration(IConfigurationWriter writer, IConfigurationEnvironment environment, object instructions)
        {
            // Instructions that are neither a map nor a list are ignored.
            if (instructions is IDictionary<string, object> map)
                ApplyExternalMap(writer, environment, map);
            else if (instructions is IEnumerable<object> list)
                ApplyExternalList(writer, environment, list);
        }

        /// <summary>
        /// In the map form, each key is the default BasePath for its provider. Values that
        /// deserialize to null are skipped.
        /// </summary>
        private void ApplyExternalMap(IConfigurationWriter writer, IConfigurationEnvironment environment, IDictionary<string, object> map)
        {
            foreach (var pair in map)
            {
                IConfigurationProvider? provider = MapDeserializer.Deserialize<IConfigurationProvider>(pair.Value);

                if (provider == null)
                    continue;

                ApplyConfigurationReference(writer, environment, pair.Key, provider);
            }
        }

        /// <summary>
        /// In the list form, each provider keeps whatever BasePath it declares; otherwise it takes
        /// the same steps as ApplyConfigurationReference.
        /// </summary>
        private void ApplyExternalList(IConfigurationWriter writer, IConfigurationEnvironment environment, IEnumerable<object> list)
        {
            foreach(var node in list)
            {
                IConfigurationProvider? provider = MapDeserializer.Deserialize<IConfigurationProvider>(node);

                if (provider == null)
                    continue;

                ExternalSources.Add(provider);
                provider.RegisteredWith(Manager);
                provider.WriteTo(writer, environment);
            }
        }
        #endregion

        #region Locks

        public bool IsLocked => _lockManager?.IsLocked == true;

        /// <summary>
        /// Creates the manager lazily under _syncRoot. If a token is issued, it also locks the
        /// prefix table, so handlers cannot change while this configuration is locked. With no
        /// token it returns null and leaves the prefixes unlocked.
        /// </summary>
        public ILockRemovalToken? Lock()
        {
            lock (_syncRoot)
            {
                if (_lockManager == null)
                    _lockManager = new LockRemovalManager(Unlock);
            }

            var token = _lockManager.IssueToken(false);

            if (token == null)
                return null;

            _prefixLock = KeyPrefixes?.Lock();

            return token;
        }

        /// <summary>
        /// Given to the lock manager as its callback. It releases the prefix lock and clears the
        /// field, so a second call finds nothing to release.
        /// </summary>
        private void Unlock()
        {
            _prefixLock?.Release();
            _prefixLock = null;
        }

        #endregion
    }
}
