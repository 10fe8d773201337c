/*
 * Holds the per-member mapping settings shared by attribute, key, list, property and enumeration
 * maps, and turns a member's raw value into its serialized form. MemberInfo must be assigned
 * first, because it builds the DynamicProperty that GetMemberValue, Accessor, GetDefaultName and
 * GetMappedType all read through. GetMappedValue and GetMappedType route through the static
 * GetKeyValue and GetKeyType, which pick a conversion from the DataValue. Those conversions are
 * plain text, an IFormattable format, a named property or field, or a key member on the value's
 * own SerializationMap. IsMatch compares an XML element or attribute name against the default name
 * to find the map for incoming data.
 */
using Enterprise.Reflection;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace Enterprise.Serialization
{
    public abstract class DataBaseMap : IDataKeyReference
    {
        public String Name { get; set; }

        public String Namespace { get; set; }

        public String Format { get; set; }

        public Int32 Order { get; set; }

        public Boolean IsRequired { get; set; }

        public DataValue Value { get; set; }

        public String TargetName { get; set; }

        public DataMemberAttribute DataMember { get; set; }

        public DataSetType DataSet { get; set; }

        /// <summary>
        /// Nullable so that "not specified" stays distinct from false;
        /// DataSetAttribute.AppendDataSets copies its nullable backing field here as is.
        /// </summary>
        public Boolean? PrivateGetterAccess { get; set; }

        public Boolean? PrivateSetterAccess { get; set; }

        public HashSet<String> CustomSet
        {
            get
            {
                return _customSet;
            }
            protected set
            {
                _customSet = value;
            }
        }
        /// <summary>
        /// Case-insensitive, so custom set names such as "Admin" and "admin" count as one entry.
        /// </summary>
        private HashSet<String> _customSet = new HashSet<String>( StringComparer.OrdinalIgnoreCase );

        /// <summary>
        /// Reads through _quickAccess, so reading this before it is assigned throws a
        /// NullReferenceException.
        /// </summary>
        public MemberInfo MemberInfo
        {
            get
            {
                return _quickAccess.MemberInfo;
            }
            // Assigning replaces the accessor used by every other member-reading method on this
            // map.
            internal set
            {
                _quickAccess = DynamicProperty.Get ( value );
            }
        }

        /// <summary>
        /// Returns null until MemberInfo has been assigned.
        /// </summary>
        public DynamicProperty Accessor
        {
            get
            {
                return _quickAccess;
            }
        }

        /// <summary>
        /// The raw member value, with no DataValue conversion; GetMappedValue applies the
        /// conversion.
        /// </summary>
        public object GetMemberValue(object graph, Boolean nonPublic = true)
        {
            return _quickAccess.GetValue ( graph, nonPublic );
        }

        public string GetDefaultName()
        {
            return GetDefaultName ( Accessor.ArgumentType );
        }

        /// <summary>
        /// An explicit Name wins; otherwise the name comes from the SerializationMap generated for
        /// the given type, which is how list and enumeration entries without a name match by their
        /// item type.
        /// </summary>
        public string GetDefaultName(Type type)
        {
            if (!String.IsNullOrEmpty ( Name ))
                return Name;

            return SerializationMap.Generate ( type ).Name;
        }

        public Boolean IsMatch(XmlReader reader, Type type = null)
        {
            return IsMatch(reader.LocalName, reader.NamespaceURI, type);
        }

        /// <summary>
        /// Name comparison is ordinal and case-sensitive, while namespace comparison trims both
        /// sides and ignores case. For example, with Namespace " urn:A ", the input name "code" and
        /// uriSpace "URN:a" match when the default name is "code".
        /// </summary>
        public Boolean IsMatch(String name, String uriSpace = null, Type type = null)
        {
            String name2 = ( type == null ? GetDefaultName () : GetDefaultName ( type ) );
            // With no namespace configured, input that carries any non-blank namespace is rejected
            // even when the names are equal.
            if (String.IsNullOrWhiteSpace ( Namespace ))
            {
                return String.Equals ( name, name2 ) 
                    && String.IsNullOrWhiteSpace ( uriSpace );
            }
            
            if(String.Equals(name, name2))
            {
                return String.Equals(
                    ( uriSpace ?? String.Empty ).Trim (),
                    Namespace.Trim (),
                    StringComparison.OrdinalIgnoreCase );
            }

            return false;
        }

        /// <summary>
        /// A null member value short-circuits to null, so GetKeyValue is never reached with a null
        /// graph from here.
        /// </summary>
        public object GetMappedValue(object graph, Boolean nonPublic = true)
        {
            object value = GetMemberValue ( graph, nonPublic );
            if (value == null)
                return null;

            // ObjectType means the value is emitted as the object itself; every other DataValue
            // converts it through this map's own Format and TargetName.
            if (Value != DataValue.ObjectType)
                value = GetKeyValue ( this, value, nonPublic );

            return value;
        }

        /// <summary>
        /// Resolves the serialized form of graph according to key.Value. Apart from the null-key
        /// and ObjectType cases, graph must be non-null, because each branch calls graph.GetType()
        /// or ToString on it.
        /// </summary>
        public static Object GetKeyValue(IDataKeyReference key, Object graph, Boolean nonPublic = true)
        {
            if (key == null)
                return graph;

            if (key.Value == DataValue.ObjectType)
                return graph;

            // The type's short name is passed only to label the error if the value cannot be made
            // parsable.
            if (key.Value == DataValue.ParsableString)
                return ToParsableString (graph, key.Format, graph.GetType().Name);

            if(key.Value == DataValue.ToString)
            {
                // Uses key.Format with a null provider for IFormattable values, so a number with
                // Format "N2" is formatted by its own ToString("N2", null); other values fall back
                // to plain ToString.
                IFormattable formattable = graph as IFormattable;
                if (formattable != null)
                    return formattable.ToString(key.Format, null);

                return graph.ToString();
            }

            // Reads a member named TargetName from the value's runtime type, not from the declared
            // member type.
            if(key.Value == DataValue.PropertyOrField)
            {
                if (String.IsNullOrEmpty ( key.TargetName ))
                    throw new ArgumentException("The TargetName must be set when using a data value of [PropertyOrField].");

                DynamicProperty accessor = DynamicProperty.Get ( graph.GetType (), key.TargetName );
                return accessor.GetValue ( graph, nonPublic );
            }

            // The remaining cases look up a key member on the SerializationMap of the value's
            // runtime type. Local, Global, Friendly or a Named key is chosen by key.Value.
            SerializationMap map = SerializationMap.Generate ( graph.GetType() );
            DataKeyMap key2 = null;
            if (key.Value == DataValue.LocalKey)
                key2 = map.Keys.Local;
            else if (key.Value == DataValue.GlobalKey)
                key2 = map.Keys.Global;
            else if (key.Value == DataValue.FriendlyKey)
                key2 = map.Keys.Friendly;
            else if(key.Value == DataValue.NamedKey)
            {
                if (String.IsNullOrEmpty ( key.TargetName ))
                    throw new ArgumentException("The TargetName must be set when using a data value of [NamedKey].");

                if (!map.Keys.Named.TryGetValue(key.TargetName, out key2))
                    throw new ArgumentException(string.Format("The requested named data key [{0}] does not exist on type [{1}].", key.TargetName, map.TypeBase.FullName));
            }

            // Reached when the chosen key is absent on that type, or when key.Value matches none
            // of the branches above.
            if (key2 == null)
                throw new ArgumentException(string.Format("The requested data key [{0}] does not exist on type [{1}].", key.Value, map.TypeBase.FullName));

            key2.GetMemberValue ( graph, nonPublic );
            return key2.GetMemberValue ( graph, nonPublic );
        }

        /// <summary>
        /// Tries three routes in order: IParsableString with the format, then IFormattable with the
        /// format and a null provider, then plain ToString when DynamicCast reports the type as
        /// parsable. Anything else throws, and data must be non-null.
        /// </summary>
        public static String ToParsableString(Object data, String format, String propertyName)
        {
            IParsableString parsable = data as IParsableString;
            if (parsable != null)
                return parsable.ToParsableString(format);

            IFormattable formattable = data as IFormattable;
            if (formattable != null)
                return formattable.ToString(format, null);

            if( DynamicCast.Get(data.GetType()).IsParsable )
                return data.ToString();

            throw new ArgumentException(String.Format("The type of property [{0}] cannot be serialized as a parsable string.", propertyName));
        }

        public Type GetMappedType()
        {
            return GetKeyType(Accessor.ArgumentType, this);
        }

        /// <summary>
        /// Mirrors GetKeyValue at the type level, so a map's declared output type agrees with the
        /// value GetKeyValue produces. For example, ToString and ParsableString both give String,
        /// and a key reference gives the key member's ArgumentType.
        /// </summary>
        public static Type GetKeyType(Type type, IDataKeyReference key)
        {
            if (key.Value == DataValue.ObjectType)
                return type;

            // Both textual conversions produce strings, whatever the source type.
            if (key.Value == DataValue.ParsableString || key.Value == DataValue.ToString)
                return typeof(String);

            if (key.Value == DataValue.PropertyOrField)
            {
                if (String.IsNullOrEmpty(key.TargetName))
                    throw new ArgumentException("The TargetName must be set when using a data value of [PropertyOrField].");

                // Resolved against the static type passed in, whereas GetKeyValue resolves against
                // the runtime type of the value.
                DynamicProperty accessor = DynamicProperty.Get(type, key.TargetName);
                return accessor.ArgumentType;
            }

            SerializationMap map = SerializationMap.Generate(type);
            DataKeyMap key2 = null;
            if (key.Value == DataValue.LocalKey)
                key2 = map.Keys.Local;
            else if (key.Value == DataValue.GlobalKey)
                key2 = map.Keys.Global;
            else if (key.Value == DataValue.FriendlyKey)
                key2 = map.Keys.Friendly;
            else if (key.Value == DataValue.NamedKey)
            {
                if (String.IsNullOrEmpty(key.TargetName))
                    throw new ArgumentException("The TargetName must be set when using a data value of [NamedKey].");

                if (!map.Keys.Named.TryGetValue(key.TargetName, out key2))
                    throw new ArgumentException(string.Format("The requested named data key [{0}] does not exist on type [{1}].", key.TargetName, map.TypeBase.FullName));
            }

            if (key2 != null)
                return key2.Accessor.ArgumentType;

            throw new ArgumentException(string.Format("The requested data key [{0}] does not exist on type [{1}].", key.Value, map.TypeBase.FullName));
        }

        /// <summary>
        /// Set only through the MemberInfo setter; null until then.
        /// </summary>
        private DynamicProperty _quickAccess = null;
    }
}
