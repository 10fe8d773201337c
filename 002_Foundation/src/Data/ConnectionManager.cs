/*
 * Keeps a thread-safe, case-insensitive registry of connection providers by name, with surrounding
 * whitespace trimmed on every lookup, store and removal. Get and the indexer return null for a
 * blank or unknown name instead of throwing. Set rejects a blank name or a null provider and
 * replaces any provider already stored under that name.
 */
namespace Foundation.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ConnectionManager : IConnectionManager
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so after trimming, "Main" and "MAIN " address the
        /// same entry.
        /// </summary>
        private Dictionary<string, IConnectionProvider> _connections = new Dictionary<string, IConnectionProvider>(StringComparer.OrdinalIgnoreCase);

        public IConnectionProvider this[string name] => Get(name);

        public IConnectionProvider Get(string name)
        {
            lock (_connections)
            {
                return (!string.IsNullOrWhiteSpace(name) && _connections.TryGetValue(name.Trim(), out var connection))
                    ? connection
                    : null;
            }
        }

        public void Set(string name, IConnectionProvider provider)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Must provide a name for the connection provider");

            if (provider == null)
                throw new ArgumentNullException("Must provide the connection provider");

            name = name.Trim();

            // Get, Set, Remove, Clear and enumeration all take this same lock.
            lock (_connections)
            {
                if (!_connections.ContainsKey(name))
                    _connections.Add(name, provider);
                else
                    _connections[name] = provider;
            }
        }

        public bool Remove(string name)
        {
            if (name == null)
                return false;

            lock (_connections)
                return _connections.Remove(name.Trim());
        }

        public void Clear()
        {
            lock (_connections)
                _connections.Clear();
        }

        public IEnumerator<KeyValuePair<string, IConnectionProvider>> GetEnumerator()
        {
            // Enumeration runs over a copy taken under the lock, so callers can iterate while
            // other threads change the registry, but they see only the entries present when
            // enumeration began.
            lock (_connections)
                return new List<KeyValuePair<string, IConnectionProvider>>(_connections).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
