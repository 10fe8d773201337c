/*
 * A table from key prefix to ProcessKeyPrefix handler, wrapping a Dictionary whose comparer
 * defaults to OrdinalIgnoreCase. Lookups go straight to the dictionary. Add, Set and Remove throw
 * once the table is locked, and Add and Set also reject blank prefixes. Lock lazily creates a lock
 * manager with no unlock callback and returns its token; InMemoryConfiguration locks its table
 * this way when it is itself locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Configuration
{
    public class KeyPrefixHandlers : IKeyPrefixHandlers
    {
        private Dictionary<string, ProcessKeyPrefix> _prefixes;

        public KeyPrefixHandlers() : this(StringComparer.OrdinalIgnoreCase) { }

        public KeyPrefixHandlers(StringComparer comparer)
        {
            _prefixes = new Dictionary<string, ProcessKeyPrefix>(comparer);
        }

        public KeyPrefixHandlers(IDictionary<string, ProcessKeyPrefix> setup) : this(setup, StringComparer.OrdinalIgnoreCase) { }

        public KeyPrefixHandlers(IDictionary<string, ProcessKeyPrefix> setup, StringComparer comparer)
        {
            // Copies the setup entries under the new comparer. Two keys equal under it, such as
            // "a" and "A" when ignoring case, make the Dictionary constructor throw.
            _prefixes = new Dictionary<string, ProcessKeyPrefix>(setup, comparer);
        }

        private LockRemovalManager? _lockManager;
        private object _syncRoot = new object();

        public bool IsLocked => _lockManager?.IsLocked == true;

        public int Count => _prefixes.Count;

        public IEqualityComparer<string> Comparer => _prefixes.Comparer;

        public bool ContainsPrefix(string prefix)
        {
            return _prefixes.ContainsKey(prefix);
        }

        public ProcessKeyPrefix Get(string prefix)
        {
            // Throws KeyNotFoundException for an unknown prefix; TryGet is the non-throwing form.
            return _prefixes[prefix];
        }

        public bool TryGet(string prefix, out ProcessKeyPrefix? action)
        {
            return _prefixes.TryGetValue(prefix, out action);
        }

        public void Add(string prefix, ProcessKeyPrefix action)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            if(String.IsNullOrWhiteSpace(prefix))
                throw new ArgumentException("Must provide the prefix used to trigger the action");

            // Throws if the prefix is already present under the comparer. Set is the way to
            // replace a handler.
            _prefixes.Add(prefix, action);
        }

        public void Set(string prefix, ProcessKeyPrefix action)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            if(String.IsNullOrWhiteSpace(prefix))
                throw new ArgumentException("Must provide the prefix used to trigger the action");

            // Replaces the existing handler or adds a new one, so Set never fails on a duplicate.
            if (_prefixes.ContainsKey(prefix))
                _prefixes[prefix] = action;
            else
                _prefixes.Add(prefix, action);
        }

        public bool Remove(string prefix)
        {
            if (IsLocked)
                throw LockRemovalManager.BuildLockedException();

            return _prefixes.Remove(prefix);
        }

        /// <summary>
        /// Creates the manager lazily under _syncRoot. Unlike the other lockable types here, it
        /// passes no unlock callback.
        /// </summary>
        public ILockRemovalToken? Lock()
        {
            lock (_syncRoot)
            {
                if (_lockManager == null)
                    _lockManager = new LockRemovalManager();
            }

            return _lockManager.IssueToken(false);
        }

        public IEnumerator<KeyValuePair<string, ProcessKeyPrefix>> GetEnumerator()
        {
            return _prefixes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _prefixes.GetEnumerator();
        }
    }
}
