using Foundation.Serialization;
using System.Collections.Generic;

namespace Foundation.Documentation
{
    /// <summary>
    /// Provides a simple model for documentation elements, complete with extension values.
    /// </summary>
    [DataObject]
    public class DocumentAttributeCollection : Dictionary<string, object>, IDocumentAttributeCollection
    {
        public DocumentAttributeCollection()
        {
        }

        /// <param name="capacity"></param>
        public DocumentAttributeCollection(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Gets the value assigned to the named annotation within the section
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual object Get(string name)
        {
            if (!this.TryGetValue(name, out var result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Sets the value assigned to the named annotation within the section
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public virtual void Set(string name, object value)
        {
            // Blank names are ignored silently instead of being stored.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            // Either branch stores the value, so Set adds a new name or overwrites an existing
            // one.
            if (!this.ContainsKey(name))
            {
                this.Add(name, value);
            }
            else
            {
                this[name] = value;
            }
        }
    }
}
