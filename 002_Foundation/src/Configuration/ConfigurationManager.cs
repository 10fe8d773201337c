using Foundation.Discovery;
using Foundation.Localization;
using Foundation.Packaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Foundation.Configuration
{
    /// <summary>
    /// Allows easy access to sections of configuration data within an application.
    /// </summary>
    public class ConfigurationManager : IConfigurationSection, IConfigurationManager
    {
        /// <summary>
        /// The providers used by the configuration.
        /// </summary>
        public ConfigurationProviderCollection _providers
            = new ConfigurationProviderCollection();

        /// <summary>
        /// The time that these config settings were last modified.
        /// </summary>
        public DateTime? LastModified { get; protected set; }

        /// <summary>
        /// True if this configuration is locked.
        /// </summary>
        public bool IsLocked => _lockManager?.IsLocked ?? false;

        /// <summary>
        /// True if there are changes pending within the providers.
        /// </summary>
        public bool ChangesPending { get; protected set; } = true;

        /// <summary>
        /// The current environment to use when writing configuration values to the immediate active configuration.
        /// </summary>
        public IConfigurationEnvironment Environment
        {
            get { return _environment; }
            set
            {
                if (IsLocked)
                {
                    throw LockRemovalManager.BuildLockedException();
                }

                _environment = value;
            }
        }

        /// <summary>
        /// Sets a value indicating that this configuration has become invalid in some way. A
        /// subsequent request to fetch the configuration will refresh it.
        /// </summary>
        public virtual void Invalidate()
        {
            // no need to run if we aren't initialized (yet)
            if(!_initialized) { return; }

            // Setting the flag first means that reads arriving before the background task runs
            // also trigger a refresh.
            ChangesPending = true;

            // The refresh runs on a background task; errors are only traced, and the old tree
            // keeps being served until a refresh succeeds.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    GetConfigurationRoot();
                }
                catch (Exception exc)
                {
                    Trace.TraceError(exc);
                }
            });
        }

        /// <summary>
        /// Enters this configuration manager into a locked state.
        /// </summary>
        public ILockRemovalToken Lock()
        {
            // _syncRoot only guards creating the lock manager; issuing tokens and locking the
            // providers below happen outside it.
            lock (_syncRoot)
            {
                if (_lockManager == null)
                {
                    _lockManager = new LockRemovalManager(Unlock);
                }
            }

            // perform the conditional lock
            var token = _lockManager.IssueToken(false);

            // if the token is null, we couldn't lock
            if (token == null) { return null; }

            // lock the environment and all the providers
            for (int i = 0; i < _providers.Count; i++)
            {
                // Providers that return null (for example ImportConfigurationSection) have nothing
                // to release, so they are not kept in the list.
                var itemToken = _providers[i].Lock();

                if (itemToken != null)
                {
                    _locks.Add(itemToken);
                }
            }
            // The environment is locked as well so that the values written into the tree cannot
            // change while the manager is locked.
            _environmentLock = _environment?.Lock();

            // return the lock token
            return token;
        }

        /// <summary>
        /// Called back by the lock manager once every issued token has been released.
        /// </summary>
        private void Unlock()
        {
            // unlock the providers and clear out the lock tokens
            foreach (var tok in _locks) { tok.Release(); }
            // The list is cleared so that a later Lock starts again from no provider tokens.
            _locks.Clear();

            // unlock the environment
            _environmentLock?.Release();
            _environmentLock = null;
        }
        private object _syncRoot = new object();
        private List<ILockRemovalToken> _locks = new List<ILockRemovalToken>();

        private IConfigurationSection _configuration;
        private IConfigurationEnvironment _environment = new ConfigurationEnvironment();

        private int _cacheFetchEntered;
        private bool _initialized;
        private AutoResetEvent _gate = new AutoResetEvent(true);
        private int _waiting;
        private int _gateOwner;

        private LockRemovalManager _lockManager;
        private ILockRemovalToken _environmentLock;

        /// <summary>
        /// The populated configuration section.
        /// </summary>
        public virtual IConfigurationSection GetConfigurationRoot()
        {
            if (!_initialized)
            {
                return GetBlocking();
            }

            if (!ChangesPending)
            {
                // no changes, so we dont need to do anything.
                return _configuration;
            }
            
            // Only one caller runs PopulateConfiguration at a time; a caller that loses this race
            // returns the previous tree rather than waiting, so it may see stale data until the
            // refresh finishes.
            if (Interlocked.CompareExchange(ref _cacheFetchEntered, 1, 0) != 0)
            {
                // fetch is already occurring
                return _configuration;
            }

            try
            {
                PopulateConfiguration();
            }
            finally
            {
                // The flag is cleared even when a provider throws, so a later call can retry;
                // ChangesPending stays true in that case because PopulateConfiguration never
                // reached its last lines.
                Interlocked.Exchange(ref _cacheFetchEntered, 0);
            }

            return _configuration;
        }

        /// <summary>
        /// First load: the gate starts signalled, so the first caller takes it without waiting and
        /// the rest queue on it until that first population has finished.
        /// </summary>
        private IConfigurationSection GetBlocking()
        {
            // Handles Actions.Block causing recursion with the Singleton:
            // 1. CMGR.GetRoot(Block) calls Setup...(Block) calls Service.GetDiscoveryClient() calls Process.Main.GetFirstConfiguration() calls CMGR.Singleton.GetRoot(Ignore)
            // 2. CMGR.Singleton needs to be initialized for CMGR.GetRoot(Ignore) to succeed
            // 3. So, the original call to CMGR.GetRoot(Block) must yield the lock until the new root has been resolved
            // 4. So, calling _gate.WaitForOne() before PopulateConfiguration()

            if (_gateOwner != Thread.CurrentThread.ManagedThreadId && !_gate.WaitOne(0))
            {
                // _gate is locked; wait for it to set before trying again
                Interlocked.Increment(ref _waiting);

                try
                {
                    // The gate is an auto-reset event, so each wait consumes the signal; it is set
                    // again at once so that every queued caller wakes in turn, not just one.
                    _gate.WaitOne();
                    _gate.Set(); // so others can continue through
                }
                finally
                {
                    Interlocked.Decrement(ref _waiting);
                }

                // If the thread ahead of us failed, _initialized is still false and this caller
                // falls through and tries to populate the tree itself.
                if (_initialized)
                {
                    // In this configuration, we don't want the delay timeout to wait N times
                    LeaveBlocking(true);

                    // We waited for another thread to populate
                    return _configuration;
                }
            }

            bool success = false;
            var previousOwner = _gateOwner;
            _gateOwner = Thread.CurrentThread.ManagedThreadId;
            try
            {
                // A reentrant call to GetConfigurationRoot made while this populate runs reaches
                // GetBlocking again on the owning thread and skips the gate, so it does not
                // deadlock on this thread.
                PopulateConfiguration();
                success = true;
            }
            finally
            {
                _gateOwner = previousOwner;
                LeaveBlocking(success);
            }

            return _configuration;
        }

        private void LeaveBlocking(bool success)
        {
            lock (_syncRoot)
            {
                _gate?.Set();
                // The gate is only disposed after a successful load with nobody counted as waiting;
                // after that, _initialized keeps every later call away from GetBlocking.
                if (success && _waiting <= 0)
                {
                    try
                    {
                        // The gate may already be null here because LeaveBlocking can run more than
                        // once after a successful load.
                        _gate?.Dispose();
                    }
                    finally
                    {
                        _gate = null;
                    }
                }
            }
        }

        /// <summary>
        /// Populates the configuration data.
        /// </summary>
        protected virtual void PopulateConfiguration()
        {
            var writer = new ConfigurationDictionary();

            // Providers write in list order into one dictionary, so a provider later in the list
            // can overwrite keys written by an earlier one.
            foreach (var provider in _providers)
            {
                // first notify the provider that we got it
                provider.RegisteredWith(this);

                // next, have the provider populate the section with its own data
                provider.WriteTo(writer, Environment);
            }

            // The tree is made read-only before it is published, so readers never see a tree that
            // can still change.
            writer.MakeReadOnly();

            _configuration = writer;

            LastModified = DateTime.UtcNow;

            // ChangesPending is only cleared after the new tree has been stored; a failure part
            // way through leaves the previous tree in place and keeps the refresh pending.
            ChangesPending = false;

            _initialized = true;
        }

        /// <summary>
        /// The current default configuration manager.
        /// </summary>
        public static IConfigurationManager Default { get; set; }

        /// <summary>
        /// Attempts to autowire a configuration system that involves a file located next to the
        /// executable in the .env directory. This does not require any registration with the
        /// DependencyResolver to use.
        /// </summary>
        /// <param name="fileLocation">
        /// The location and name of the configuration file to load. Relative to the current working
        /// directory.
        /// </param>
        /// <returns>The configuration root of all of the loaded data.</returns>
        public static IConfigurationSection SetupDefaultEnvironment(string fileLocation = "config.json")
        {
            // Each default is only created when it is missing, so defaults set earlier by the
            // application are kept and a second call does not replace them.
            if (Default == null)
            {
                Default = Init(fileLocation);
            }

            if (ServiceDiscovery.Default == null)
            {
                // The services read their settings from the named sections of the default manager,
                // so Default must be assigned before these are built.
                ServiceDiscovery.Default = ServiceDiscovery.Init(Default, "discover.sources");
            }

            if (ServicePackageManager.Default == null)
            {
                ServicePackageManager.Default = ServicePackageManager.Init(Default, "discover.packages");
            }

            if (ResourceCatalog.Default == null)
            {
                ResourceCatalog.Default = ResourceCatalog.Init(Default, "resources");
            }

            // The first read triggers the blocking initial load of every provider.
            return Default.GetConfigurationRoot();
        }

        /// <summary>
        /// Returns an instance of the Configuration class that supports the constructor based
        /// dependency injection system. Defaults to discovering the default environment.
        /// </summary>
        public static ConfigurationManager Init(string fileLocation = "config.json")
        {
            var manager = new ConfigurationManager();
            manager.Add(new JsonFileConfiguration(fileLocation));
            // The working directory is captured when Init runs, so later changes to the current
            // directory do not move the file lookup.
            manager.Environment.WorkingDirectory = System.Environment.CurrentDirectory;
            manager.Environment.AppendSystemVariables();

            return manager;
        }

        /// <summary>
        /// ICollection interface.
        /// </summary>
        public int Count
            => _providers.Count;

        /// <summary>
        /// ICollection interface.
        /// </summary>
        public bool IsReadOnly
            => IsLocked;

        /// <summary>
        /// IList interface.
        /// </summary>
        public IConfigurationProvider this[int index]
        {
            get { return _providers[index]; }
            set
            {
                if (IsLocked)
                {
                    throw LockRemovalManager.BuildLockedException();
                }

                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                _providers[index] = value;
            }
        }

        /// <summary>
        /// ICollection interface. Adds a new configuration provider.
        /// </summary>
        public void Add(IConfigurationProvider item)
        {
            if (IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            if (item == null)
            {
                throw new ArgumentNullException();
            }

            _providers.Add(item);
        }

        /// <summary>
        /// ICollection interface. Removes all configuration providers.
        /// </summary>
        public void Clear()
        {
            if (IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            _providers.Clear();
        }

        /// <summary>
        /// ICollection interface.
        /// </summary>
        public bool Contains(IConfigurationProvider item)
            => _providers.Contains(item);

        /// <summary>
        /// ICollection interface.
        /// </summary>
        public void CopyTo(IConfigurationProvider[] array, int arrayIndex)
            => _providers.CopyTo(array, arrayIndex);

        /// <summary>
        /// IList interface.
        /// </summary>
        public int IndexOf(IConfigurationProvider item)
            => _providers.IndexOf(item);

        /// <summary>
        /// IList interface. Inserts a new configuration provider at a position.
        /// </summary>
        public void Insert(int index, IConfigurationProvider item)
        {
            if (IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            if (item == null)
            {
                throw new ArgumentNullException();
            }

            _providers.Insert(index, item);
        }

        /// <summary>
        /// ICollection interface. Removes a specific configuration provider if it exists.
        /// </summary>
        public bool Remove(IConfigurationProvider item)
        {
            if (IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            return _providers.Remove(item);
        }

        /// <summary>
        /// IList interface. Removes the item at a specific index.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            _providers.RemoveAt(index);
        }

        /// <summary>
        /// IEnumerable interface.
        /// </summary>
        public IEnumerator<IConfigurationProvider> GetEnumerator()
            => _providers.GetEnumerator();

        /// <summary>
        /// IEnumerable interface.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
            => _providers.GetEnumerator();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual ConfigurationSectionType SectionType
            => GetConfigurationRoot().SectionType;

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual Type ValueType
            => GetConfigurationRoot().ValueType;

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual object GetLocalValue()
            => GetConfigurationRoot().GetLocalValue();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public IConfigurationSection Copy()
            => GetConfigurationRoot().Copy();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryLocalSection(string path, out IConfigurationSection section)
            => GetConfigurationRoot().TryLocalSection(path, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual object this[string path, int startIndex = 0, object defaultValue = null]
            => GetConfigurationRoot()[path, startIndex, defaultValue];

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual IConfigurationSection GetSection(string path, int startIndex = 0)
            => GetConfigurationRoot().GetSection(path, startIndex);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGetSection(string path, out IConfigurationSection section)
            => GetConfigurationRoot().TryGetSection(path, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGetSection(string path, int startIndex, out IConfigurationSection section)
            => GetConfigurationRoot().TryGetSection(path, startIndex, out section);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual object GetValue(string path = null, int startIndex = 0, object defaultValue = null)
            => GetConfigurationRoot().GetValue(path, startIndex, defaultValue);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGetValue(string path, out object value)
            => GetConfigurationRoot().TryGetValue(path, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGetValue(string path, int startIndex, out object value)
            => GetConfigurationRoot().TryGetValue(path, startIndex, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual TValue Get<TValue>(string path = null, int startIndex = 0, TValue defaultValue = default(TValue))
            => GetConfigurationRoot().Get(path, startIndex, defaultValue);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGet<TValue>(string path, out TValue value)
            => GetConfigurationRoot().TryGet(path, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual bool TryGet<TValue>(string path, int startIndex, out TValue value)
            => GetConfigurationRoot().TryGet(path, startIndex, out value);

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public virtual IConfigurationWriter GetConfigurationWriter()
            => GetConfigurationRoot().GetConfigurationWriter();

        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public void MakeReadOnly()
        {
            // Before the first load there is no tree yet, so this call does nothing.
            _configuration?.MakeReadOnly();
        }

        /// <summary>
        /// IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable pattern to support disposable abstract classes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The flag is set first so that repeated Dispose calls do nothing.
                _disposed = true;
                if (disposing)
                {
                    // dispose managed state (managed objects).
                    if (_gate != null)
                    {
                        // After disposal, a thread still waiting in GetBlocking would hit a
                        // disposed gate.
                        _gate.Dispose();
                        _gate = null;
                    }

                    if (_configuration != null &&
                        _configuration is IDisposable cDisposable)
                    {
                        cDisposable.Dispose();
                    }
                }
            }
        }
        private bool _disposed;
    }

    /// <summary>
    /// A typed collection of configuration providers.
    /// </summary>
    public class ConfigurationProviderCollection : List<IConfigurationProvider>
    {
        /// <summary>
        /// Constructs a new instance of this collection type.
        /// </summary>
        public ConfigurationProviderCollection()
        { }

        /// <summary>
        /// Constructs a new instance of this collection type.
        /// </summary>
        public ConfigurationProviderCollection(int capacity)
            : base(capacity)
        { }

        /// <summary>
        /// Constructs a new instance of this collection type.
        /// </summary>
        public ConfigurationProviderCollection(IEnumerable<IConfigurationProvider> collection)
            : base(collection)
        { }

        /// <summary>
        /// Adds an item to a configuration provider collection.
        /// </summary>
        public static ConfigurationProviderCollection operator +(ConfigurationProviderCollection left, IConfigurationProvider right)
        {
            // A null provider is ignored, and a null collection is created on demand, so
            // "collection += provider" never throws on null.
            if (right == null) { return left; }
            if (left == null)
            {
                left = new ConfigurationProviderCollection();
            }

            left.Add(right);
            return left;
        }
    }
}
