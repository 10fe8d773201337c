using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Serialization;

namespace Enterprise.Collections
{
    /// <summary>
    /// Represents a generic bag object with string keys.
    /// </summary>
    public class PropertyBag : PropertyBag<object>, IPropertyBag
    {
        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(IEqualityComparer<string> comparer)
            : base(comparer) { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(int capacity)
            : base(capacity) { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(int capacity, IEqualityComparer<string> comparer)
            : base(capacity, comparer) { }
    }

    /// <summary>
    /// Represents a generic bag object with string keys.
    /// </summary>
    public class PropertyBag<TObject> : Dictionary<string, TObject>, IPropertyBag<TObject>
    {
        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(IEqualityComparer<string> comparer)
            : base(comparer) { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(int capacity)
            : base(capacity) { }

        /// <summary>
        /// Initializes a new instance of the PropertyBag class.
        /// </summary>
        public PropertyBag(int capacity, IEqualityComparer<string> comparer)
            : base(capacity, comparer) { }

        /// <summary>
        /// Gets a typed value from the bag.
        /// </summary>
        public TValue Get<TValue>(string key) where TValue : TObject
        {
            // Unlike TryGet, a missing key, or a value that fails conversion, throws
            // KeyNotFoundException.
            TValue value;
            if (TryGet<TValue>(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Attempts to get a typed value from the bag. If the key is not found, the
        /// default value is returned.
        /// </summary>
        public TValue GetOrDefault<TValue>(string key, TValue defaultValue = default(TValue)) where TValue : TObject
        {
            TValue value;
            if (!TryGet<TValue>(key, out value))
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// Gets a typed value from the bag.
        /// </summary>
        public bool TryGet<TValue>(string key, out TValue value) where TValue : TObject
        {
            // A missing key returns false with the default value.
            TObject bagValue;
            if (!TryGetValue(key, out bagValue))
            {
                value = default(TValue);
                return false;
            }
            // Values already of the requested type are returned as is, with no conversion.
            if (bagValue is TValue)
            {
                value = (TValue)bagValue;
                return true;
            }
            // Other values go through a JSON conversion, for example a stored string turned into a
            // typed object. A failed conversion returns false with the default value.
            try
            {
                value = Deserializer.JsonObject<TValue>(bagValue);
            }
            catch
            {
                value = default(TValue);
                return false;
            }
            return true;
        }
    }
}
