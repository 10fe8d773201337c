/*
 * Marks a field or property as one of a type's data keys, with a key type and an optional name
 * used for named keys.
 */
using System;

namespace Enterprise.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class DataKeyAttribute : Attribute
    {
        public DataKeyAttribute(DataKeyType type)
        {
            KeyType = type;
        }

        public DataKeyType KeyType { get; set; }

        public String Name { get; set; }
    }
}
