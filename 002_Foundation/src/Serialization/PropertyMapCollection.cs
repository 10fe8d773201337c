/*
 * Keeps property maps in insertion order for enumeration and sorting, and indexes them by trimmed
 * name twice: once exactly and once with the comparer given at construction. Lookup tries the
 * exact name first, then the trimmed name with that comparer. For duplicate names the first map
 * added wins in both indexes, while the list keeps every map. Sort reorders only the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    public class PropertyMapCollection : IPropertyMapCollection
    {
        private readonly List<IPropertyMap> _mappings;
        private readonly Dictionary<string, IPropertyMap> _sensitiveIndex;
        private readonly Dictionary<string, IPropertyMap> _index;

        public PropertyMapCollection(StringComparer comparison)
        {
            _mappings = new List<IPropertyMap>();
            _sensitiveIndex = new Dictionary<string, IPropertyMap>(StringComparer.Ordinal);
            _index = new Dictionary<string, IPropertyMap>(comparison);
        }

        public IPropertyMap this[int index] => _mappings[index];

        public int Count => _mappings.Count;

        public IPropertyMap FindBySerializedName(string name)
        {
            if (name == null)
                return null;

            // With an OrdinalIgnoreCase comparer and a property named "Name", the key "Name" hits
            // the exact index, while " name " misses it and then matches through the trimmed,
            // case-insensitive index.
            if (_sensitiveIndex.TryGetValue(name, out var property) || _index.TryGetValue(name.Trim(), out property))
            {
                return property;
            }
            return null;
        }

        public void Add(IPropertyMap item)
        {
            _mappings.Add(item);
            // Names are trimmed before indexing, so a name with surrounding spaces is stored under
            // its trimmed form in both indexes.
            var name = item.Name.Trim();

            if (!_sensitiveIndex.ContainsKey(name))
                _sensitiveIndex.Add(name, item);

            if (!_index.ContainsKey(name))
                _index.Add(name, item);
        }

        public void Sort(Comparison<IPropertyMap> comparison)
        {
            _mappings.Sort(comparison);
        }

        public IEnumerator<IPropertyMap> GetEnumerator()
        {
            return _mappings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _mappings.GetEnumerator();
        }
    }
}
