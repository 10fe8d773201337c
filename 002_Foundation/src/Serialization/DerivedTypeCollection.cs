/*
 * Registers the derived types of one parent TypeMap under a serialization name and optional
 * namespace, and resolves a name back to its type map. Add trims the name, files it
 * case-insensitively in the default table or a per-namespace table, and records the runtime type
 * in _implementedBy. Lookups that miss here recurse into the ImplementedBy collections of those
 * recorded types, so a search covers the whole derived-type tree. Add may also set the parent's
 * DefaultType when an implementation follows the IName or NameBase naming convention.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation.Serialization
{
    /// <summary>Defines a collection of derived type maps. </summary>
    public class DerivedTypeCollection : IDerivedTypeCollection
    {
        /// <summary>
        /// The owning type map; Add may write its DefaultType.
        /// </summary>
        private TypeMap _parent;
        /// <summary>
        /// Distinct runtime types added so far; Count reports its size, so one type added under two
        /// names counts once. Recursive listing and lookup walk these entries' own collections.
        /// </summary>
        private Dictionary<Type, ITypeMap> _implementedBy;
        private Dictionary<string, IDerivedTypeMap> _defaultNamespace;
        /// <summary>
        /// Per-namespace name tables; namespace and name keys are both trimmed and compared
        /// ignoring case.
        /// </summary>
        private Dictionary<string, Dictionary<string, IDerivedTypeMap>> _namespaces;

        internal DerivedTypeCollection(TypeMap parent)
        {
            _parent = parent;
            _implementedBy = new Dictionary<Type, ITypeMap>();
            _defaultNamespace = new Dictionary<string, IDerivedTypeMap>(StringComparer.OrdinalIgnoreCase);
            _namespaces = new Dictionary<string, Dictionary<string, IDerivedTypeMap>>(StringComparer.OrdinalIgnoreCase);
        }
        /// <summary>Returns the base type definition. </summary>
        public ITypeMap Parent { get { return _parent; } }

        #region IDerivedTypeCollection.

        /// <summary>Returns how many derived types are defined in this map. </summary>
        public int Count { get { return _implementedBy.Count; } }

        /// <summary>Enumerates all derived types. </summary>
        public IEnumerable<IDerivedTypeMap> List(bool recursive = true)
        {
            // Yields default-namespace entries, then each namespace's entries, then, when
            // recursive, the descendants of each recorded type, so deeper types come after all
            // direct ones.
            foreach (var entry in _defaultNamespace)
                yield return entry.Value;
            foreach (var nSpace in _namespaces)
            {
                foreach (var entry in nSpace.Value)
                    yield return entry.Value;
            }
            if (recursive)
            {
                foreach (var implementation in _implementedBy)
                {
                    foreach (var child in implementation.Value.ImplementedBy.List(true))
                        yield return child;
                }
            }
        }

        /// <summary>Enumerates all derived types within a serialization namespace. </summary>
        public IEnumerable<IDerivedTypeMap> ListNamespace(string uri, bool recursive = true)
        {
            Dictionary<string, IDerivedTypeMap> namespaceTypes;
            // A null or blank uri selects the default table; an unknown uri yields nothing and,
            // unlike Get, does not search descendants.
            if (string.IsNullOrWhiteSpace(uri))
            {
                namespaceTypes = _defaultNamespace;
            }
            else if (!_namespaces.TryGetValue(uri.Trim(), out namespaceTypes))
            {
                yield break;
            }

            foreach (var entry in namespaceTypes)
            {
                yield return entry.Value;
                if (recursive)
                {
                    // Descendants follow their own entry directly, giving depth-first order,
                    // unlike List, which puts all descendants last.
                    foreach (var child in entry.Value.Type.ImplementedBy.ListNamespace(uri, true))
                        yield return child;
                }
            }                
        }

        /// <summary>Get a derived type map by name and namespace. </summary>
        public ITypeMap Get(string name, string namespaceUri = null)
        {
            // A null or blank name returns null; trimming makes " Circle" and "circle" find the
            // same entry.
            name = name?.Trim();
            if (string.IsNullOrEmpty(name))
                return null;
            namespaceUri = namespaceUri?.Trim();

            Dictionary<string, IDerivedTypeMap> list;
            if (string.IsNullOrEmpty(namespaceUri))
            {
                list = _defaultNamespace;
            }
            else if (!_namespaces.TryGetValue(namespaceUri, out list))
            {
                // An unknown namespace is not an error here; the search continues in the
                // descendants' collections.
                return GetFromChildren(name, namespaceUri);
            }

            if (list.TryGetValue(name, out var map))
                return map.Type;
            return GetFromChildren(name, namespaceUri);
        }

        /// <summary>
        /// Asks each recorded type's ImplementedBy collection in enumeration order and returns the
        /// first hit, so a name present in two branches resolves to whichever branch comes first.
        /// </summary>
        private ITypeMap GetFromChildren(string name, string namespaceUri)
        {
            ITypeMap map = null;
            foreach (var entry in _implementedBy)
            {
                map = entry.Value.ImplementedBy.Get(name, namespaceUri);
                if (map != null)
                    return map;
            }
            return null;
        }

        /// <summary>Get a derived type map by name and namespace. </summary>
        public ITypeMap Get(ISerializationName name)
        {
            if (name == null)
                return null;
            return Get(name.Name, name.Namespace);
        }

        /// <summary>Adds a derived type to the list. </summary>
        public void Add(IDerivedTypeMap map)
        {
            if (map == null)
                throw new NullReferenceException("map");

            if (map.Type == null)
                throw new NullReferenceException("Type mapping not provided for derived type");
            if (string.IsNullOrWhiteSpace(map.Name?.Name))
                throw new ArgumentException("A name for the mapping");

            // The runtime type is recorded before the duplicate-name check, so it joins recursive
            // searches even when its name is already taken.
            if (!_implementedBy.ContainsKey(map.Type.Type))
                _implementedBy.Add(map.Type.Type, map.Type);

            string name = map.Name?.Name?.Trim();
            string nSpace = map.Name?.Namespace?.Trim();

            Dictionary<string, IDerivedTypeMap> list;
            if (string.IsNullOrEmpty(nSpace))
            {
                list = _defaultNamespace;
            }
            else if (!_namespaces.TryGetValue(nSpace, out list))
            {
                list = new Dictionary<string, IDerivedTypeMap>(StringComparer.OrdinalIgnoreCase);
                _namespaces.Add(nSpace, list);
            }

            // The first map added under a name wins; later ones with the same name and namespace
            // are dropped without error.
            if (!list.ContainsKey(name))
                list.Add(name, map);

            //Set the default type if convention maches a default name
            if ((_parent.Type.IsInterface || _parent.Type.IsAbstract) && _parent.DefaultType == null)
            {
                // Example: parent interface IShape with implementation Shape expects "IShape" and
                // matches; abstract parent ShapeBase with Shape expects "ShapeBase". Both must
                // share a namespace, and only the first match sticks because DefaultType is then
                // set.
                string expectedName;
                if (_parent.Type.IsInterface)
                    expectedName = "I" + map.Type.Type.Name;
                else
                    expectedName = map.Type.Type.Name + "Base";

                //Find the default type for this parent, using common conventions
                // For Interfaces: Name IAbc; Implementation ABC, Description: This is the default implementation
                // For Base Classes: Name ABCBase, Implementation ABC, Description:
                if (string.Equals(expectedName, _parent.Type.Name, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(map.Type.Type.Namespace, _parent.Type.Namespace, StringComparison.OrdinalIgnoreCase))
                    _parent.DefaultType = map.Type;
            }
        }

        /// <summary>Adds a derived type to the list. </summary>
        public void Add(ITypeMap map, string name, string namespaceUri = null)
        {
            // Routes through the other Add, so validation, trimming and default detection apply to
            // this overload too.
            var value = new DerivedTypeMap(new ReadOnlySerializationName(name, namespaceUri), map);
            Add(value);
        }

        #endregion

        #region IEnumerable.

        /// <summary>
        /// Plain enumeration is not recursive: it yields only entries added directly to this
        /// collection.
        /// </summary>
        public IEnumerator<IDerivedTypeMap> GetEnumerator() { return List(false).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion
    }
}
