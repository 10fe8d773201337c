/*
 * Holds localized strings as name, then culture, then value, with both keys compared ignoring
 * case. It fills them from .resx-style XML. LoadFrom parses a file and walks the data elements
 * under root. Each data element's value children are stored under their own culture attribute, or
 * else under the culture passed in. GetValue falls back through parent cultures. SetValue and
 * loading take a monitor on the dictionary with a one-second limit, and AppendResource relies on
 * being called inside that lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Xml.XPath;

namespace Foundation.Localization
{
    public class ResourceGroup
         : IResourceGroup
    {
        private Dictionary<string, Resource> _resources
            = new Dictionary<string, Resource>(StringComparer.OrdinalIgnoreCase);

        private const int WaitTimeout = 1000;
        public void Clear()
        {
            _resources.Clear();
        }

        public string this[string name, string culture]
        {
            get => GetValue(name, culture);

            set => SetValue(name, culture, value);
        }

        /// <summary>
        /// Tries the exact culture first, then drops trailing "-" segments, then tries the neutral
        /// key "". For example, "zh-Hant-TW" tries "zh-Hant", then "zh", then "". Returns null for
        /// an unknown name. Reads take the same lock as writes.
        /// </summary>
        public string GetValue(string name, string culture)
        {
            lock (_resources)
            {
            if (!_resources.TryGetValue(name, out var resource))
            {
                return null;
            }

            // A null culture means the neutral entry. Other cultures are trimmed, so " de "
            // matches "de".
            if (culture == null)
            {
                culture = string.Empty;
            }
            else
            {
                culture = culture.Trim();
            }

            if (resource.TryGetValue(culture, out var value))
            {
                return value;
            }

            // An empty culture has no parent to fall back to once its neutral lookup has failed.
            if (string.IsNullOrEmpty(culture))
            {
                return null;
            }

            // The condition i > 0 skips the loop for a culture that starts with '-', such as "-x".
            // That culture goes straight to the neutral lookup.
            for(var i = culture.LastIndexOf('-'); i> 0; i = culture.LastIndexOf('-'))
            {
                culture = culture.Substring(0, i).Trim();
                if (resource.TryGetValue(culture, out value))
                {
                    return value;
                }
            }
            return resource.TryGetValue(string.Empty, out value) ? value : null;
            }
        }

        public void SetValue(string name, string culture, string value)
        {
            try
            {
                if (!Monitor.TryEnter(_resources, WaitTimeout))
                {
                    throw new SynchronizationLockException();
                }

                if (!_resources.TryGetValue(name, out var resource))
                {
                    resource = new Resource();
                    _resources.Add(name, resource);
                }

                // A null culture is stored under the neutral key "", the same key GetValue uses
                // for a null culture.
                culture = culture ?? string.Empty;
                if (resource.ContainsKey(culture))
                {
                    resource[culture] = value;
                }
                else
                {
                    resource.Add(culture, value);
                }
            }
            finally
            {
                Monitor.Exit(_resources);
            }
        }

        /// <summary>
        /// Passing an empty culture means values without their own culture attribute take the root
        /// element's culture attribute, or "" if the root has none.
        /// </summary>
        public virtual void LoadFrom(string file, bool preserveExisting)
            => LoadFrom(file, string.Empty, preserveExisting);


        public virtual void LoadFrom(string file, string culture, bool preserveExisting)
        {
            // DTDs are skipped and no resolver is set, so external entities referenced by the file
            // are not fetched.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(file, settings))
            {
                var resourceDocument = new XPathDocument(reader);
                LoadFrom(resourceDocument, culture, preserveExisting);
            }
        }

        public virtual void LoadFrom(IXPathNavigable resources, string culture, bool preserveExisting)
        {
            try
            {
                if (!Monitor.TryEnter(_resources, WaitTimeout))
                {
                    throw new SynchronizationLockException();
                }

                // With preserveExisting false, every name is removed before loading, including
                // names from files loaded earlier.
                if (!preserveExisting)
                {
                    _resources.Clear();
                }

                // Only data elements directly under the top-level root element are read.
                var root = resources.CreateNavigator().SelectSingleNode("root");
                if (string.IsNullOrEmpty(culture))
                {
                    // An explicit culture argument takes precedence over the file's own root
                    // culture attribute.
                    culture = root.GetAttribute("culture", string.Empty);
                }

                var iter = root.Select("data");
                while (iter.MoveNext())
                {
                    AppendResource(iter.Current, culture);
                }
            }
            finally
            {
                Monitor.Exit(_resources);    
            }
        }

        protected virtual void AppendResource(XPathNavigator node, string defaultCulture)
        {
            // A data element without a name attribute is stored under the empty name.
            var name = node.GetAttribute("name", string.Empty);
            if (!_resources.TryGetValue(name, out var resource))
            {
                resource = new Resource();
                _resources.Add(name, resource);
            }
                
            var childIter = node.Select("value");
            while(childIter.MoveNext())
            {
                var child = childIter.Current;

                // One data element can hold several translations, one per value child. A later
                // child with the same culture replaces an earlier one.
                var culture = child.GetAttribute("culture", string.Empty);
                if(string.IsNullOrEmpty(culture))
                {
                    culture = defaultCulture;
                }
                // Value is the node's full text content.
                var value = child.Value;

                if (resource.ContainsKey(culture))
                {
                    resource[culture] = value;
                }
                else
                {
                    resource.Add(culture, value);
                }
            }

        }
    }

    /// <summary>
    /// Per-name map from culture to text. Culture keys ignore case, so "de-de" and "de-DE" are the
    /// same entry.
    /// </summary>
    class Resource : Dictionary<string, string>
    {
        internal Resource() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
