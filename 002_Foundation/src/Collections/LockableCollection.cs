/*
 * Keeps a list of entries that can be frozen. Reads go straight to an inner List. Once the lock
 * manager reports locked, the indexer setter, Add, Insert, Remove, RemoveAt and Clear throw the
 * manager's locked exception. Entries stored through Add, Insert or the indexer must be non-null,
 * and they pass through the Setup hook before they are stored. Derived classes get LockEntries,
 * which runs after a lock token is issued, and Unlock, which is handed to the lock manager as its
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Collections
{
    public class LockableCollection<TEntry> : IList<TEntry>
    {
        /// <summary>
        /// The only storage. Every read and write is delegated to this List, and each constructor
        /// only chooses how it starts: empty, with a capacity, or filled with a copy of the given
        /// entries.
        /// </summary>
        private List<TEntry> _providers;

        public LockableCollection() : base()
        {
            _providers = new List<TEntry>();
        }

        public LockableCollection(int capacity) : base()
        {
            _providers = new List<TEntry>(capacity);
        }

        public LockableCollection(IEnumerable<TEntry> collection) : base()
        {
            _providers = new List<TEntry>(collection);
        }

        private LockRemovalManager? _lockManager;
        /// <summary>
        /// Guards only the lazy creation of the lock manager, so two concurrent first calls to Lock
        /// share one manager.
        /// </summary>
        private object _syncRoot = new object();

        public bool IsLocked => _lockManager?.IsLocked == true;

        /// <summary>
        /// Gets a token from the shared manager. If the manager issues none, it returns null and
        /// LockEntries is not called.
        /// </summary>
        public virtual ILockRemovalToken? Lock()
        {
            lock (_syncRoot)
            {
                if (_lockManager == null)
                    _lockManager = new LockRemovalManager(Unlock);
            }

            var token = _lockManager.IssueToken(false);

            if (token == null)
                return null;

            LockEntries();

            return token;
        }

        protected virtual void LockEntries() { }

        protected virtual void Unlock() { }

        public int Count => _providers.Count;

        /// <summary>
        /// Follows the lock state, so callers that check IsReadOnly see the list as read-only
        /// exactly while mutations would throw.
        /// </summary>
        public bool IsReadOnly => IsLocked;

        public TEntry this[int index]
        {
            get => _providers[index];
            set
            {
                if (IsLocked)
                    throw LockRemovalManager.BuildLockedException();

                // For a non-nullable value type TEntry this comparison is always false, so only
                // reference or nullable entries are rejected.
                if (value == null)
                    throw new ArgumentNullException();

                // Setup runs after the lock and null checks but before the slot is overwritten, so
                // an override sees each incoming entry first.
                Setup(value);

                _providers[index] = value;
            }
        }

        public void Add(TEntry item)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            if (item == null)
                throw new ArgumentNullException();

            Setup(item);

            _providers.Add(item);
        }

        protected virtual void Setup(TEntry entry) { }

        public void Clear()
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _providers.Clear();
        }

        public bool Contains(TEntry item) => _providers.Contains(item);

        public void CopyTo(TEntry[] array, int arrayIndex)
        {
            _providers.CopyTo(array, arrayIndex);
        }

        public int IndexOf(TEntry item) => _providers.IndexOf(item);

        public void Insert(int index, TEntry item)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            if (item == null)
                throw new ArgumentNullException();

            Setup(item);
            _providers.Insert(index, item);
        }

        public bool Remove(TEntry item)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            // Removal goes through no hook; only the lock check guards it.
            return _providers.Remove(item);
        }

        public void RemoveAt(int index)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            _providers.RemoveAt(index);
        }

        public IEnumerator<TEntry> GetEnumerator()
        {
            return _providers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _providers.GetEnumerator();
        }
    }
}
