/*
 * File-backed configuration that reads and parses its file lazily, then hands the result to
 * InMemoryConfiguration for writing. _fileLoaded caches the parse: WriteTo reads only when it is
 * false, and changing FileLocation, Invalidate and OnFileChanged all clear it so the next write
 * reads again. WriteTo also gives the base a new environment built from the caller's, with
 * WorkingDirectory set to the file's folder. Derived classes supply ParseContent and may hook
 * SetupFileMonitor, which runs after each successful read.
 */
using Foundation.Serialization;
using System;
using System.Collections.Generic;
using System.IO;

namespace Foundation.Configuration
{
    /// <summary>
    ///     Configuration data parsed from a physical file
    /// </summary>
    [DataObject("file", DefaultType =typeof(JsonFileConfiguration))]
    public abstract class PhysicalFileConfiguration : InMemoryConfiguration
    {
        #region Fields
        private string? _location;
        private bool _fileLoaded;
        private bool _reloadOnChange = true;
        #endregion

        protected PhysicalFileConfiguration() : base()
        {
        }


        /// <summary>
        /// A map or list result replaces the content; any other result leaves the previous content
        /// in place.
        /// </summary>
        protected abstract object? ParseContent(Stream file);

        #region Overriding Properties
        /// <summary>
        ///     The file used for the contents of this configuration object
        /// </summary>
        [DataProperty("file")]
        public virtual string? FileLocation
        {
            get => _location;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                // Compares trimmed paths ignoring case, so only a real change drops the cached
                // parse and invalidates.
                if (!String.Equals(_location, value?.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    _location = value?.Trim();
                    _fileLoaded = false;
                    Invalidate();
                }
            }
        }

        [DataProperty("reload_on_change")]
        public virtual bool ReloadOnChange
        {
            get => _reloadOnChange;
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                if (_reloadOnChange != value)
                {
                    // Only stored; no member of this class reads it.
                    _reloadOnChange = value;
                }
            }
        }
        #endregion

        #region Overriding Methods

        public override void Invalidate()
        {
            _fileLoaded = false;
            base.Invalidate();
        }

        public override void WriteTo(IConfigurationWriter writer, IConfigurationEnvironment environment)
        {
            if(!_fileLoaded)
                ReadConfiguration(environment);

            var section = new ConfigurationEnvironment(environment)
            {
                WorkingDirectory = GetWorkingDirectory(environment)
            };

            base.WriteTo(writer, section);
        }

        public virtual string? GetWorkingDirectory(IConfigurationEnvironment environment)
        {
            // Expands the stored location and keeps its folder, so "conf/app.json" gives "conf".
            return Path.GetDirectoryName(environment.ExpandFilePath(_location, null));
        }

        /// <summary>
        ///     Read the file into the configuration space
        /// </summary>
        /// <param name="environment"></param>
        protected virtual void ReadConfiguration(IConfigurationEnvironment environment)
        {
            // With no location, the flag stays false and the content is left untouched, so every
            // WriteTo retries the read.
            if(string.IsNullOrWhiteSpace(_location))
            {
                _fileLoaded = false;
                return;
            }

            string location = environment.ExpandFilePath(_location, null);

            // A missing file throws, and the flag stays false. A parse failure also propagates
            // with the flag unset.
            if (File.Exists(location) == false)
            {
                _fileLoaded = false;
                throw new ArgumentException($"Could not find the configuration file [{location}]");
            }

            object? parsedFile;

            // Opens read-only and lets other readers share the file. The stream is disposed as
            // soon as ParseContent returns.
            using (FileStream stream = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                parsedFile = ParseContent(stream);
            }

            // Passes true so that reading, which happens inside WriteTo, does not call Invalidate
            // on the manager.
            if (parsedFile is IDictionary<string, object> map)
                Update(map, true);
            else if (parsedFile is IEnumerable<object> list)
                Update(list, true);

            SetupFileMonitor();
            _fileLoaded = true;
        }
        #endregion


        protected virtual void SetupFileMonitor()
        {
        }

        /// <summary>
        /// Drops the cached parse and asks the manager to rebuild, so the next WriteTo rereads the
        /// file.
        /// </summary>
        protected virtual void OnFileChanged(string? location)
        {
            _fileLoaded = false;

            Manager?.Invalidate();
        }
    }
}
