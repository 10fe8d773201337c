/*
 * Marks a class, struct or interface as a serialization root, with element name and namespace,
 * names of type and item fields, default concrete and collection types, and private-setter access.
 * Derived types do not inherit it.
 */
using System;
using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class DataRootAttribute : Attribute
    {
        public DataRootAttribute()
        {
        }

        public DataRootAttribute(String name)
        {
            this.Name = name;
        }

        public String Name { get; set; }

        public String Namespace { get; set; }

        public Boolean IgnoreEnumerator { get; set; }

        public String TypeField { get; set; }

        public String ItemsField { get; set; }

        public Type DefaultType { get; set; }

        public Type DefaultCollection { get; set; }

        /// <summary>
        /// Reads false when never set; the nullable field underneath keeps "unset" distinct from an
        /// explicit false.
        /// </summary>
        public Boolean PrivateSetterAccess
        {
            get
            {
                return _privateSetter ?? false;
            }
            set
            {
                _privateSetter = value;
            }
        }
        /// <summary>
        /// Internal so code in this assembly can tell an unset value from false, which the public
        /// getter cannot.
        /// </summary>
        internal Boolean? _privateSetter = null;
    }
}
