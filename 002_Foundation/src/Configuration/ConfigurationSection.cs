using Foundation.Serialization;
using System;
using System.Collections.Generic;

namespace Foundation.Configuration
{
    /// <summary>
    /// An abstract base class for common configuration section operations. Derived
    /// classes should override as much of the functionality as they reasonably can
    /// for value correctness, and then override any of the common methods as necessary
    /// for performance.
    /// </summary>
    [DataObject("configuration_section", DefaultDictionary = typeof(ConfigurationDictionary), DefaultCollection = typeof(ConfigurationCollection))]
    public abstract class ConfigurationSection : IConfigurationSection, IConfigurationWriter
    {
        /// <summary>
        /// The time that these configuration settings were last modified.
        /// </summary>
        public DateTime? LastModified { get; protected set; } = DateTime.UtcNow;

        /// <summary>
        /// Creates a new copy of this section and all of its properties and content.
        /// </summary>
        public abstract IConfigurationSection Copy();

        /// <summary>
        /// The nature of this section; list, dict, or value.
        /// </summary>
        public abstract ConfigurationSectionType SectionType { get; }

        /// <summary>
        /// The type of value set on this specific section.
        /// </summary>
        public abstract Type ValueType { get; }

        /// <summary>
        /// Fetches the value of this section with no regard for navigational paths. This is useful
        /// for getting the local content of a section and its immediate descendents if those descendents,
        /// for example, are known through some other mechanism.
        /// </summary>
        public abstract object GetLocalValue();

        /// <summary>
        /// Makes this configuration read only. Cannot be undone.
        /// </summary>
        public abstract void MakeReadOnly();

        /// <summary>
        /// Returns true if this configuration section is read only.
        /// </summary>
        public bool IsReadOnly
        {
            // While deferral is on, the section reports itself as writable even though it is
            // marked read-only.
            get { return _readOnly && !_deferReadOnly; }
            set { _readOnly = value; }
        }
        private bool _readOnly;
        private bool _deferReadOnly;

        /// <summary>
        /// Gets an indexable local "child" section.
        /// </summary>
        public abstract bool TryLocalSection(string path, out IConfigurationSection section);

        /// <summary>
        /// Gets a configuration value at a path. This handles nested paths based on the
        /// client's supplied implementation as well as nesting values off of this section
        /// if the path begins with its local key.
        /// </summary>
        public virtual object this[string path, int startIndex = 0, object defaultValue = null]
            => GetValue(path, startIndex, defaultValue);

        /// <summary>
        /// Gets a configuration value at a path. This handles nested paths based on the
        /// client's supplied implementation as well as nesting values off of this section
        /// if the path begins with its local key.
        /// </summary>
        public virtual IConfigurationSection GetSection(string path, int startIndex = 0)
            => TryGetSection(path, startIndex, out IConfigurationSection section) ? section : null;

        /// <summary>
        /// QCDA. Uses local setter functionality.
        /// </summary>
        public abstract void SetLocal(string path, IConfigurationSection value, PathExists exists = PathExists.Optional);

        /// <summary>
        /// If this is an indexable collection, it will insert a new node at an index. If -1 or
        /// null, it is appended to the end.
        /// </summary>
        public abstract void Insert(IConfigurationSection value, int? index = null);

        /// <summary>
        /// QCDA. Uses local remove functionalitiy.
        /// </summary>
        public abstract bool RemoveLocal(string path);

        /// <summary>
        /// Gets a configuration section at a path. This handles nested paths based on the
        /// client's supplied implementation as well as nesting values off of this section
        /// if the path begins with its local key.
        /// </summary>
        public virtual bool TryGetSection(string path, out IConfigurationSection section)
            => TryGetSection(path, 0, out section);

        /// <summary>
        /// Gets a configuration section at a path. This handles nested paths based on the
        /// client's supplied implementation as well as nesting values off of this section
        /// if the path begins with its local key.
        /// </summary>
        public virtual bool TryGetSection(string path, int startIndex, out IConfigurationSection section)
        {
            // A null or blank path with startIndex 0 succeeds with a null local path, which
            // resolves to this section itself.
            if (!TryGetLocalPath(path, startIndex, out string localPath, out int continueFrom))
            {
                // invalid path
                section = null;
                return false;
            }

            // the requested path is this local section, so let's return this instead
            // of going up the chain
            if (string.IsNullOrEmpty(localPath))
            {
                section = this;
                return true;
            }

            // Example: for "a.b[2]" the local path is "a" and continueFrom points at "b", so the
            // lookup goes down one level and the rest of the path is resolved there.
            if (continueFrom < path.Length)
            {
                // get the local section and attempt to go deeper
                return TryLocalSection(localPath, out section) && section.TryGetSection(path, continueFrom, out section);
            }

            // just return the local section
            return TryLocalSection(localPath, out section);
        }

        /// <summary>
        /// QCDA. Emits a standardized exception when a section is read-only that should not be.
        /// </summary>
        public static Exception ThrowReadOnly()
        {
            return new InvalidOperationException("Configuration section is read-only.");
        }

        /// <summary>
        /// QCDA. Throws an exception indicating that a certain key was expected to exist in the path.
        /// </summary>
        public static Exception ThrowPathRequired(string key)
        {
            return new InvalidOperationException($"The value for key [{key}] must already exist.");
        }

        /// <summary>
        /// QCDA. Emits a standardized exception when a path that shouldn't exist is found.
        /// </summary>
        public static Exception ThrowPathMissing(string key)
        {
            return new InvalidOperationException($"The value for key [{key}] cannot already exist.");
        }

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual object GetValue(string path = null, int startIndex = 0, object defaultValue = null)
        {
            return TryGetValue(path, startIndex, out object value) ? value : defaultValue;
        }

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual bool TryGetValue(string path, out object value)
            => TryGetValue(path, 0, out value);

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual bool TryGetValue(string path, int startIndex, out object value)
        {
            // just get the section at this path and attempt to treat it as a value
            if (TryGetSection(path, startIndex, out IConfigurationSection section))
            {
                value = section.GetLocalValue();
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual TValue Get<TValue>(string path = null, int startIndex = 0, TValue defaultValue = default(TValue))
        {
            return TryGet<TValue>(path, startIndex, out TValue value) ? value : defaultValue;
        }

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual bool TryGet<TValue>(string path, out TValue value)
            => TryGet(path, 0, out value);

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual bool TryGet<TValue>(string path, int startIndex, out TValue value)
        {
            // try to get the object at the path
            if (!TryGetValue(path, startIndex, out object target))
            {
                value = default(TValue);
                return false;
            }

            // deserialize it if we found it
            try
            {
                // A value that fails to deserialize is rethrown, not returned as false; only a
                // missing path gives false or the default value.
                value = MapDeserializer.Deserialize<TValue>(target);
                return true;
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc);
                throw;
            }
        }

        /// <summary>
        /// QCDA.
        /// </summary>
        public virtual IConfigurationWriter GetConfigurationWriter()
        {
            return this;
        }

        /// <summary>
        /// QCDA. Returns <c>this</c> because there's no point in double casting here.
        /// </summary>
        public IConfigurationSection GetConfiguration()
        {
            return this;
        }

        /// <summary>
        /// Sets a defer read-only property on the configuration. When set prior to a patch,
        /// readonly style configurations will unset their read-only properties allowing them
        /// to be updated with new information. Once the update has been applied, the client can
        /// set this property to the inverse to restore the section to its read-only state.
        /// </summary>
        public void DeferReadOnly(bool shouldDefer)
        {
            _deferReadOnly = shouldDefer;
        }

        /// <summary>
        /// Sets the value of the local item if it exists. If it doesn't exist, it tries to insert it.
        /// </summary>
        public virtual bool TryLocalWriter(string path, out IConfigurationWriter writer)
        {
            if (TryLocalSection(path, out IConfigurationSection section))
            {
                writer = section.GetConfigurationWriter();
                return true;
            }

            writer = null;
            return false;
        }

        /// <summary>
        /// Gets an IConfigurationWriter for a section in the configuration at the specified path, and
        /// optionally creates it if it is missing. This is how patching operations traverse the tree.
        /// </summary>
        public virtual IConfigurationWriter GetWriter(string path, int startIndex = 0, ConfigurationSectionType? createIfMissing = null)
        {
            if (!TryGetLocalPath(path, startIndex, out string localPath, out int continueFrom))
            {
                return null;
            }

            // the requested path is this local section, so let's return this instead
            // of going up the chain.
            if (string.IsNullOrEmpty(localPath))
            {
                return this;
            }

            if (continueFrom < path.Length)
            {
                if (!TryLocalWriter(localPath, out IConfigurationWriter item))
                {
                    ConfigurationSection nodeParent;

                    // The missing parent is created to fit the next path segment: "[" needs a list
                    // and anything else needs a dictionary.
                    if (path[continueFrom] == '[')
                    {
                        nodeParent = new ConfigurationCollection();
                    }
                    else
                    {
                        nodeParent = new ConfigurationDictionary();
                    }

                    SetLocal(localPath, nodeParent);

                    item = nodeParent;
                }

                return item.GetWriter(path, continueFrom, createIfMissing);
            }

            if (TryLocalWriter(localPath, out IConfigurationWriter value))
            {
                return value;
            }

            // The end section is only created when a type is given; without one, a missing path
            // returns null.
            if (createIfMissing.HasValue)
            {
                ConfigurationSection item;
                if (createIfMissing.Value == ConfigurationSectionType.Dictionary)
                {
                    item = new ConfigurationDictionary();
                }
                else if (createIfMissing.Value == ConfigurationSectionType.List)
                {
                    item = new ConfigurationCollection();
                }
                else if (createIfMissing.Value == ConfigurationSectionType.Value)
                {
                    item = new ConfigurationValue();
                }
                else
                {
                    return null; // unknown type
                }

                SetLocal(localPath, item);

                return item;
            }

            return null;
        }

        /// <summary>
        /// Sets the value of an item in the section.
        /// </summary>
        public virtual void Set(string path, IConfigurationSection value, PathExists exists = PathExists.Optional)
            => Set(path, 0, value, exists);

        /// <summary>
        /// Sets the value of an item in the section.
        /// </summary>
        public virtual void Set(string path, int startIndex, IConfigurationSection value, PathExists exists = PathExists.Optional)
        {
            if (!TryGetLocalPath(path, startIndex, out string localPath, out int continueFrom))
            {
                // invalid path
                return;
            }

            if (continueFrom < path.Length)
            {
                // handle set from an intermediate section
                if (!TryLocalWriter(localPath, out IConfigurationWriter child))
                {
                    ConfigurationSection nodeParent;

                    if (path[continueFrom] == '[')
                    {
                        nodeParent = new ConfigurationCollection();
                    }
                    else
                    {
                        nodeParent = new ConfigurationDictionary();
                    }

                    SetLocal(localPath, nodeParent);

                    child = nodeParent;
                }

                child.Set(path, continueFrom, value, exists);
            }
            else
            {
                SetLocal(localPath, value, exists);
            }
        }

        /// <summary>
        /// Inserts the value at an index.
        /// </summary>
        public virtual void Insert(string path, IConfigurationSection value, int? index = null)
            => Insert(path, 0, value, index);

        /// <summary>
        /// Inserts the value at an index.
        /// </summary>
        public virtual void Insert(string path, int startIndex, IConfigurationSection value, int? index = null)
        {
            // When the target is missing, a list is created at the path so that the insert has
            // somewhere to go.
            var writer = GetWriter(path, startIndex, ConfigurationSectionType.List);
            writer?.Insert(value, index);
        }

        /// <summary>
        /// Sets the value of an item in the section.
        /// </summary>
        public virtual bool Remove(string path, int startIndex = 0)
        {
            if (!TryGetLocalPath(path, startIndex, out string localPath, out int continueFrom))
            {
                // invalid path
                return false;
            }

            if (continueFrom < path.Length)
            {
                // handle remove from an intermediate section
                return TryLocalWriter(localPath, out IConfigurationWriter item)
                    ? item.Remove(path, continueFrom)
                    : false;
            }

            // remove the item at this location
            return RemoveLocal(localPath);
        }

        /// <summary>
        /// Builds a section from an unknown instance. If it's a dictionary type, our dictionary.
        /// If it's a list, our list. Otherwise, our value.
        /// </summary>
        public static IConfigurationSection BuildOverflowSection(object value)
        {
            // The dictionary check comes first, because a dictionary also enumerates and would
            // otherwise be treated as a list.
            if (value is IDictionary<string, object> objDict)
            {
                var map = new ConfigurationDictionary();
                WriteOverflowMap(map, objDict);
                return map;
            }
            else if (value is IEnumerable<object> objList)
            {
                var list = new ConfigurationCollection();
                WriteOverflowList(list, objList);
                return list;
            }
            else
            {
                return new ConfigurationValue(value);
            }
        }

        /// <summary>
        /// Builds a section from an unknown map instance.
        /// </summary>
        public static void WriteOverflowMap(IConfigurationWriter writer, IDictionary<string, object> map)
        {
            foreach (var kvp in map)
            {
                var obj = BuildOverflowSection(kvp.Value);
                writer.SetLocal(kvp.Key, obj);
            }
        }

        /// <summary>
        /// Builds a section from an unknown list instance.
        /// </summary>
        public static void WriteOverflowList(IConfigurationWriter writer, IEnumerable<object> list)
        {
            foreach (var obj in list)
            {
                var nObj = BuildOverflowSection(obj);
                writer.Insert(nObj);
            }
        }

        /// <summary>
        /// Examines the first section of the path up until the first instance of '.' or ']'
        /// and returns it without modifying the path string itself. Helps abstract away more
        /// complicated paring logic.
        /// </summary>
        public static bool TryGetLocalPath(string path, int startIndex, out string localPath, out int continueFrom)
        {
            localPath = null;
            continueFrom = -1;

            if (string.IsNullOrWhiteSpace(path))
            {
                // A blank path with startIndex 0 means this section itself; with any other start
                // index it is invalid.
                return startIndex == 0;
            }

            if (startIndex >= path.Length || startIndex < 0)
            {
                return false;
            }

            // After skipping whitespace, startIndex can reach the end of the path; the indexing
            // below needs at least one character that is not whitespace.
            startIndex = MoveOverWhitespace(path, startIndex);

            char endOn = '[';
            // A segment in brackets stops at "]" rather than at "[". Example: in "[3].x" the local
            // path is "3".
            if (path[startIndex] == '[')
            {
                endOn = ']';
                startIndex++;
            }

            char? current = null;
            continueFrom = startIndex;
            while (continueFrom < path.Length)
            {
                current = path[continueFrom];

                if (current == '.' || current == endOn)
                {
                    break;
                }

                continueFrom++;
            }

            // some validation
            if (continueFrom >= path.Length)
            {
                // now we've exhausted our ability to parse
                // forward. at this point only return true for []
                // if the value ends with [key][?]
                // but return false for [key
                if (endOn == ']')
                {
                    // An open bracket with no matching "]" is rejected.
                    return false;
                }

                // The last segment is not trimmed here, unlike the segments that end at a
                // separator below.
                localPath = path.Substring(startIndex);
                return true;
            }

            // we've parsed all we can, build the result
            localPath = path.Substring(startIndex, continueFrom - startIndex).Trim();

            // if ending on [, then we are done for the parse
            if (current == '[')
            {
                // A segment that stops at "[" leaves continueFrom on the bracket, so the next call
                // parses it as an index.
                return true;
            }

            // trim off the . separator if its present
            continueFrom = MoveOverWhitespace(path, continueFrom + 1);
            // Repeated dots are skipped. Example: in "a..b" the segment after "a" continues at
            // "b".
            while (continueFrom < path.Length && path[continueFrom] == '.')
            {
                continueFrom = MoveOverWhitespace(path, continueFrom + 1);
            }

            return true;
        }

        /// <summary>
        /// Skips over whitespace indexes, advancing past white space if found.
        /// </summary>
        public static int MoveOverWhitespace(string path, int startIndex)
        {
            for (; startIndex < path.Length; startIndex++)
            {
                if (!char.IsWhiteSpace(path[startIndex]))
                {
                    break;
                }
            }

            return startIndex;
        }
    }
}
