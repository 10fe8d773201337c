using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Foundation.Collections;

namespace Foundation.ServiceModel.Clients
{
    /// <summary>Returns a collection of extended properties for a client. </summary>
    public class ClientProperties : IClientProperties
    {
        private ConcurrentDictionary<string, object> _properties;
        /// <summary>
        /// Created on first use, so an instance that never stores a property allocates no
        /// dictionary. Keys compare case-insensitively, so "Name" and "name" address one entry.
        /// </summary>
        private ConcurrentDictionary<string, object> GetProperties()
        {
            if (_properties == null)
                _properties = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            return _properties;
        }

        /// <summary>Returns or sets the value of a client property. </summary>
        public object this[string key] { get { return Get(key); } set { Set(key, value); } }

        /// <summary>Returns TRUE if the collection contains the key. </summary>
        public bool ContainsKey(string key)
        {
            // Keys are trimmed on every access, so " a" and "a" are the same key. A null key
            // reaches the dictionary as null, and ConcurrentDictionary throws on it.
            return GetProperties().ContainsKey(key?.Trim());
        }

        /// <summary>Attempts to returns a client property. </summary>
        public object Get(string key)
        {
            // A missing key and a key stored with a null value both return null; use TryGetValue
            // to tell them apart.
            if (TryGetValue(key, out var value))
                return value;
            return null;
        }

        /// <summary>Attempts to returns a client property. </summary>
        public bool TryGetValue(string key, out object value)
        {
            key = key?.Trim();
            return GetProperties().TryGetValue(key, out value);
        }

        /// <summary>Attempts to set a client property. </summary>
        public void Set(string key, object value)
        {
            key = key?.Trim();
            // The update delegate ignores the old value, so the last writer wins.
            GetProperties().AddOrUpdate(key, value, (k, v) => { return value; });
        }

        /// <summary>Attempts to remove a client property. </summary>
        public bool Remove(string key)
        {
            // Returns false when the trimmed key is absent; the removed value is discarded.
            return GetProperties().TryRemove(key?.Trim(), out object _);
        }

        /// <summary>Clears all properties from this collection. </summary>
        public void Clear()
        {
            GetProperties().Clear();
        }

        /// <summary>Enumerates all client properties as a dictionary. </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // The ConcurrentDictionary enumerator does not throw if properties change during
            // enumeration; it may or may not show those changes.
            return GetProperties().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetProperties().GetEnumerator(); }
    }
}
