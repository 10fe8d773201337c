/*
 * Wraps another type map and passes every member through to it unchanged, except IsOptional, which
 * always reports true. This lets the same underlying description stand for a value that may be
 * absent, without copying or rebuilding the wrapped map. Everything else, including constructors,
 * properties and limits, comes from the wrapped map each time it is read, so the wrapped map's
 * current state is always visible.
 */
using System;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    public class OptionalTypeMap : ITypeMap
    {
        /// <summary>
        /// The wrapped map. It is never replaced after construction, and every forwarded member
        /// reads from it.
        /// </summary>
        private ITypeMap _baseMap;

        public OptionalTypeMap(ITypeMap wrapped)
        {
            _baseMap = wrapped;
        }

        public System.Type Type => _baseMap.Type;

        /// <summary>
        /// The only member that differs from the wrapped map.
        /// </summary>
        public bool IsOptional => true;
        public string Name => _baseMap.Name;
        public string Namespace => _baseMap.Namespace;
        public DynamicType TypeManagement => _baseMap.TypeManagement;
        public NewObjectDelegate DefaultConstructor => _baseMap.DefaultConstructor;
        public IPropertyMapCollection Properties => _baseMap.Properties;
        public IDependencyMapCollection Dependencies => _baseMap.Dependencies;
        public ITypeMap BaseType => _baseMap.BaseType;
        public ITypeMapCollection Interfaces => _baseMap.Interfaces;
        public IDerivedTypeCollection ImplementedBy => _baseMap.ImplementedBy;
        public string ItemsField => _baseMap.ItemsField;
        public string TypeField => _baseMap.TypeField;

        public ITypeMap DefaultType => _baseMap.DefaultType;
        public ITypeMap DefaultCollection => _baseMap.DefaultCollection;
        public ITypeMap DefaultDictionary => _baseMap.DefaultDictionary;
        public ITypeMap CollectionValue => _baseMap.CollectionValue;
        public IPropertyMap ValueProperty => _baseMap.ValueProperty;
        public IPropertyMap CollectionProperty => _baseMap.CollectionProperty;
        public IPropertyMap DictionaryProperty => _baseMap.DictionaryProperty;
        public DataPrimitiveType PrimitiveType => _baseMap.PrimitiveType;
        public EmitValue EmitNull => _baseMap.EmitNull;
        public EmitValue EmitDefaultValue => _baseMap.EmitDefaultValue;
        public DataAccessMode Access => _baseMap.Access;
        public StringComparer Comparison => _baseMap.Comparison;
        public int MaximumDepth => _baseMap.MaximumDepth;
        public long MaximumSize => _baseMap.MaximumSize;
        public string GetFullName() => _baseMap.GetFullName();
    }
}
