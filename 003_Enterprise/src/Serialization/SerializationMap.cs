using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    /// <summary>
    /// Instructions on how to serialize and derrive a type.
    /// </summary>
    public class SerializationMap
    {
        internal SerializationMap(Type type)
        {
            TypeBase = type;
            TypeDetail = type.GetTypeInfo();
            Attributes = new List<DataAttributeMap>();
            Lists = new List<DataListMap>();
            Properties = new List<DataPropertyMap>();
            Keys = new SerializationKeyMap();
            DerivedTypeMap = new Dictionary<string, SerializationMap>(StringComparer.OrdinalIgnoreCase);
            _implementedTypes = new List<SerializationMap>();
            _derivedTypes = new List<Type>();
        }
        /// <summary>
        /// The type of the instance this map describes.
        /// </summary>
        public Type TypeBase { get; private set; }
        /// <summary>
        /// A reflection object of the type to improve speed of use of reflection and caching issues.
        /// </summary>
        public TypeInfo TypeDetail { get; private set; }
        /// <summary>
        /// The root element name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The root namespace.
        /// </summary>
        public string Namespace { get; set; }
        /// <summary>
        /// A list of defined attributes on the instance.
        /// </summary>
        public List<DataAttributeMap> Attributes { get; private set; }
        /// <summary>
        /// A list of defined lists (Items sets) on the instance.
        /// </summary>
        public List<DataListMap> Lists { get; private set; }
        /// <summary>
        /// A lsit of defined properties on the instance.
        /// </summary>
        public List<DataPropertyMap> Properties { get; private set; }
        /// <summary>
        /// A directions on writing the default text of an instance.
        /// </summary>
        public DataTextMap Text { get; set; }
        /// <summary>
        /// A setting for controling changes that result from enumerations.
        /// </summary>
        public DataEnumerationRules Enumeration { get; set; }
        /// <summary>
        /// A list of reference points in the structure that point to specific member data within the object.
        /// </summary>
        public SerializationKeyMap Keys { get; private set; }
        /// <summary>
        /// The collection style this instance models.
        /// </summary>
        public DynamicCollection Collection { get; set; }
        /// <summary>
        /// The name of a type field if one has been explicitly declared with data attributes.
        /// </summary>
        public string TypeField { get; set; }
        /// <summary>
        /// The name of a list type if one has been explicitly declared with a data attributes.
        /// </summary>
        public string ItemsField { get; set; }
        /// <summary>
        /// The type used when a type attribute is missing.
        /// </summary>
        public Type DefaultType { get; set; }
        /// <summary>
        /// The collection type to use when a items attribute is missing.
        /// </summary>
        public Type DefaultCollection { get; set; }
        /// <summary>
        /// Set if this instance should not search for built in value formats.
        /// </summary>
        public bool IgnoreEnumerator { get; set; }
        /// <summary>
        /// Set to allow interpreters to use private setters during the Import phase.
        /// </summary>
        public Nullable<bool> PrivateGetterAccess { get; set; }
        /// <summary>
        /// Set to allow interpreters to use private setters during the Export phase.
        /// </summary>
        public Nullable<bool> PrivateSetterAccess { get; set; }
        /// <summary>
        /// Allows customization of parsing rules, for example null strings, or to codify specified defaults.
        /// </summary>
        public DeserializationParser Deserialize { get; set; }

        public IDataKeyReference DefaultAttributeValue { get; set; }
        /// <summary>
        /// A mapping between all derived types defined as V1 by ClassName and V2 by ClassName/Namespace.
        /// </summary>
        public Dictionary<string, SerializationMap> DerivedTypeMap { get; private set; }
        private List<SerializationMap> _implementedTypes;
        private List<Type> _derivedTypes;
        /// <summary>
        /// Constructs name parameters using #Namespace.
        /// </summary>
        /// <returns>Returns the full name of the element, even if null.</returns>
        public string GetFullName()
        {
            return GetFullName(Name, Namespace);
        }
        /// <summary>
        /// Constructs the name attribute used in a V3+ style of name and namespace.
        /// </summary>
        /// <param name="reader">The source reader from which to extract named information.</param>
        /// <returns>A full-name, for example Root@My.Namespace.</returns>
        public static string GetFullName(XmlReader reader)
        {
            return GetFullName(reader.LocalName, reader.NamespaceURI);
        }
        /// <summary>
        /// Constructs the name attribute used in a V3+ style of name and namespace.
        /// </summary>
        /// <param name="name">The name of the type.</param>
        /// <param name="uriSpace">The name space of the type, or null/whitespace.</param>
        /// <returns>A full-name, for example Root@My.Namespace.</returns>
        public static string GetFullName(string name, string uriSpace = null)
        {
            return SerializationName.GetFullName(name, uriSpace);
        }
        /// <summary>
        /// Splits the given full name into a name and namespace.
        /// </summary>
        /// <param name="name">The full-name, for example Root@My.Namespace.</param>
        /// <returns>Returns the name and namespace objects from the given name; returns null if not in this format.</returns>
        public static SerializationName ParseFullName(string name)
        {
            return SerializationName.ParseFullName(name);
        }
        /// <summary>
        /// Returns true if the given name anbd namespace match this serializer.
        /// </summary>
        /// <param name="reader">The reader that is current for the name evaluation.</param>
        public bool IsMatch(XmlReader reader)
        {
            return IsMatch(reader.LocalName, reader.NamespaceURI);
        }
        /// <summary>
        /// Returns true if the given name anbd namespace match this serializer.
        /// </summary>
        /// <param name="name">The name of the type.</param>
        /// <param name="uriSpace">The name space of the type, or null/whitespace.</param>
        public bool IsMatch(string name, string uriSpace = null)
        {
            // A map with no namespace matches only names that also have no namespace. A reader
            // element that has a namespace is rejected even when the local name is equal.
            if (string.IsNullOrWhiteSpace(Namespace))
            {
                return string.Equals(name, Name) && string.IsNullOrWhiteSpace(uriSpace);
            }
            // Local names compare ordinal and case-sensitive. The namespace compares trimmed and
            // case-insensitive, and a null uriSpace counts as empty.
            if (string.Equals(name, Name))
            {
                return string.Equals((uriSpace ?? string.Empty).Trim(), Namespace.Trim(), StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }
        /// <summary>
        /// Converts a primative type into a string is possible.
        /// </summary>
        /// <param name="graph">The graph to convert, booleans will output true or false, all primative numerics can be converted.</param>
        /// <param name="result">The result that was converted or null.</param>
        /// <returns>True if converted.</returns>
        public static bool ToPrimativeString(Object graph, out string result)
        {
            return ToPrimativeString(graph, null, out result);
        }
        /// <summary>
        /// Converts a primative type into a string is possible.
        /// </summary>
        /// <param name="graph">The graph to convert, booleans will output true or false, all primative numerics can be converted.</param>
        /// <param name="format">Optional format string.</param>
        /// <param name="result">The result that was converted or null.</param>
        /// <returns>True if converted.</returns>
        public static bool ToPrimativeString(Object graph, string format, out string result)
        {
            // skip null
            if (graph == null)
            {
                // Null counts as converted with a null result, so callers can tell "no value"
                // apart from "not a primitive" (false).
                result = null;
                return true;
            }
            var type = graph.GetType();

            // Enumerations are considered to be primatives
            if (type.GetTypeInfo().IsEnum)
            {
                result = graph.ToString();
                return true;
            }
            // Handle the simple convertables, string, bool, char, and numeric values
            switch (OpenIdentifier.GetIdentifierCode(type))
            {
                case IdentifierType.String:
                    result = (string)graph;
                    return true;
                case IdentifierType.Boolean:
                    var sbol = ((Boolean)graph);
                    // bool.ToString() gives "True"/"False". Lower-casing yields the XML Schema
                    // boolean spelling "true"/"false".
                    result = sbol.ToString().ToLower();
                    return true;
                case IdentifierType.Byte:
                    var bin = ((Byte)graph);
                    result = bin.ToString(format);
                    return true;
                case IdentifierType.Int16:
                    var sin = ((Int16)graph);
                    result = sin.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.Int32:
                    var ian = ((Int32)graph);
                    result = ian.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.Int64:
                    var lon = ((Int64)graph);
                    result = lon.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.UInt16:
                    var sig = ((UInt16)graph);
                    result = sig.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.UInt32:
                    var inn = ((UInt32)graph);
                    result = inn.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.UInt64:
                    var lun = ((UInt64)graph);
                    result = lun.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.SByte:
                    var sbn = ((SByte)graph);
                    result = sbn.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.Decimal:
                    var don = ((Decimal)graph);
                    result = don.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.Single:
                    var fin = ((Single)graph);
                    result = fin.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.Double:
                    var din = ((Double)graph);
                    result = din.ToString(format, DecimalPrimitive.DefaultCulture);
                    return true;
                case IdentifierType.DateTime:
                    // DateTimeOffset shares the DateTime code; the DateV2 branch below writes it.
                    if (type == _primatives[2])
                        goto default;
                    var dtn = ((DateTime)graph);
                    // With no format this writes the round-trip "o" pattern. "date" and "time" are
                    // mapped by GetDateFormat, and the invariant culture keeps the output the same
                    // on every machine.
                    result = dtn.ToString(GetDateFormat(format), DateTimeFormatInfo.InvariantInfo);
                    return true;
                case IdentifierType.Char:
                    var chn = ((Char)graph);
                    result = chn.ToString();
                    return true;
                default:
             
                    // Guids, also a primative that has extended formats
                    if (type == _primatives[0])
                    {
                        result = GetGuidFormat((Guid)graph, format);
                        return true;
                    }
                    // Time spans, also a primative
                    if (type == _primatives[1])
                    {
                        result = ((TimeSpan)graph).ToString(format);
                        return true;
                    }
                    // DateV2 type
                    if (type == _primatives[2])
                    {
                        result = ((DateTimeOffset)graph).ToString(GetDateFormat(format), DateTimeFormatInfo.InvariantInfo);
                        return true;
                    }
                    // Byte array uses max-url base64 format
                    if (type == _primatives[3])
                    {

                        // Byte arrays are always written as URL-safe base64, and the format
                        // argument is not used here.
                        result = Utility.ToBase64Url((byte[])graph);
                        return true;
                    }
                    // Anything else (class, struct, nullable wrapper) falls through and reports
                    // false with a null result.
                    break;
            }
            result = null;
            return false;
        }
        /// <summary>
        /// Besides the standard Guid format strings, "url64" and "base64" (case-insensitive) emit
        /// the Guid's 16 bytes as base64 text. A null or empty format gives the default hyphenated
        /// form.
        /// </summary>
        private static string GetGuidFormat(Guid instance, string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                return instance.ToString();
            }
            if (string.Compare(format, "url64", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Utility.ToBase64Url(instance.ToByteArray());
            }
            if (string.Compare(format, "base64", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Convert.ToBase64String(instance.ToByteArray());
            }
            return instance.ToString(format);
        }
        /// <summary>
        /// Maps the friendly names "date" to "yyyy-MM-dd" and "time" to "T". Any other non-blank
        /// value is passed through as a custom date format.
        /// </summary>
        private static string GetDateFormat(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
            {
                return "o";
            }
            if (format.Equals("date", StringComparison.OrdinalIgnoreCase))
            {
                return "yyyy-MM-dd";
            }
            if (format.Equals("time", StringComparison.OrdinalIgnoreCase))
            {
                return "T";
            }
            return format;
        }
        /// <summary>
        /// Creates a serialization map from the given graph type.
        /// </summary>
        /// <param name="graph">The graph type.</param>
        /// <returns>Generates a serialization map from the given graph type.</returns>
        public static SerializationMap Generate(Type graph)
        {
            return Generate(graph, false);
        }
        /// <summary>
        /// Creates a serialization map from the given graph type.
        /// </summary>
        /// <param name="graph">The graph type.</param>
        /// <param name="fromBackground">True if the request is from the background, not from external user (avoids looping reflection calls).</param>
        /// <returns>Generates a serialization map from the given graph type.</returns>
        private static SerializationMap Generate(Type graph, bool fromBackground)
        {
            SerializationMap data = null;

            // locate existing
            if (TryGetMap(graph, out data))
            {
                return data;
            }
            // prescan the assembly if the user didn't initiate a map in the background (for schema-first generation)
            if (!fromBackground)
            {
                GenerateMappings(graph.GetTypeInfo().Assembly);
                if (TryGetMap(graph, out data))
                {
                    return data;
                }
            }
            // generate mapping as specified
            var bgkvp = (graph.Name.StartsWith("KeyValuePair") && graph.Namespace.StartsWith("System.Collections"));
            var map = new SerializationMap(graph);
            // The map is fully built outside the lock, and building can call Generate for base
            // types and interfaces. Holding the lock here could block those nested calls across
            // threads.
            map.BuildNodeCollection(bgkvp);

            // cannot conflict with multi-threaded calls
            lock (_maps)
            {
                // race condition, keep the map if another thread already loaded it
                if (!_maps.TryGetValue(graph, out data))
                {
                    data = map;
                    _maps.Add(graph, map);
                }
            }
            return data;
        }

        /// <summary>
        /// Returns all implemented types, used for walking the data types.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Type> GetImplemetedTypes()
        {
            foreach (var item in _implementedTypes)
            {
                yield return item.TypeBase;
            }
        }
        /// <summary>
        /// Returns all known types derived from the one serializer instance, used for walking the data types.
        /// </summary>
        /// <param name="recursive">Should we include derivations of derived types, enioding the full model.</param>
        public System.Collections.Generic.IEnumerable<Type> GetDerivedTypes(bool recursive = true)
        {
            foreach (var item in _derivedTypes)
            {
                yield return item;

                // Recursion calls Generate for each derived type and then walks that type's own
                // derived list. The result is the whole tree below this type, in depth-first
                // order.
                if (recursive)
                {
                    var next = Generate(item);
                    foreach (var child in next.GetDerivedTypes())
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the DataContract-marked, non-generic, non-interface types derived from graph,
        /// then the known types of each extra type. graph itself is never yielded.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Type> GetKnownTypes(Type graph, params Type[] additional)
        {
            var ser = Generate(graph);
            foreach (var item in ser.GetDerivedTypes())
            {
                if (CanSerializeWcfType(item))
                {
                    yield return item;
                }
            }

            // Extra types go through the IEnumerable overload, which calls this method again with
            // no extras, so the recursion stops after one level.
            if (additional != null && additional.Length > 0)
            {
                foreach (var item in GetKnownTypes(additional))
                {
                    yield return item;
                }
            }
        }

        public static System.Collections.Generic.IEnumerable<Type> GetKnownTypes(System.Collections.Generic.IEnumerable<Type> baseTypes)
        {
            foreach (var baseType in baseTypes)
            {
                foreach (var type in GetKnownTypes(baseType))
                {
                    yield return type;
                }
            }
        }

        public static System.Collections.Generic.IEnumerable<Type> GetServiceKnownTypes(System.Collections.Generic.IEnumerable<Type> services)
        {
            foreach (var item in (services))
            {
                var types = GetServiceKnownTypes(item);
                foreach (var type in types)
                {
                    yield return type;
                }
            }
        }
        /// <summary>
        /// Collects the known types for every public method declared directly on the service type.
        /// Inherited methods are not walked.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Type> GetServiceKnownTypes(Type service)
        {
            // get rid of any duplicates, method parameters, return types, and the instance of the conracts
            HashSet<Type> existing = new HashSet<Type>();

            // now add known types marked in any exposed service operations
            var methods = service.GetTypeInfo().DeclaredMethods;
            foreach (var method in methods)
            {
                if (method.IsPublic)
                {
                    // walk return types recursively
                    if (method.ReturnType != null && !existing.Contains(method.ReturnType))
                    {
                        existing.Add(method.ReturnType);
                        foreach (var returnType in GetKnownTypes(method.ReturnType))
                        {
                            if (!existing.Contains(returnType))
                            {
                                yield return returnType;
                            }
                        }
                    }
                    // walk parameters
                    var parameters = method.GetParameters();
                    foreach (var param in parameters)
                    {
                        if (!existing.Contains(param.ParameterType))
                        {
                            existing.Add(param.ParameterType);
                            // Parameter types are mapped before their known types are read.
                            // GetKnownTypes calls Generate again, and that call returns the cached
                            // map.
                            Generate(param.ParameterType);

                            foreach (var prop in GetKnownTypes(param.ParameterType))
                            {
                                if (!existing.Contains(prop))
                                {
                                    yield return prop;
                                }
                            }
                        }
                    }
                }
            }
        }
        private static bool CanSerializeWcfType(Type type)
        {
            var ti = type.GetTypeInfo();
            // Generic, open generic and interface types cannot be listed as known types here,
            // whatever attributes they carry.
            if (ti.IsGenericType || ti.IsGenericTypeDefinition || ti.IsInterface)
            {
                return false;
            }
            // A DataContract attribute counts even when it is inherited from a base class. The
            // first one found is enough.
            var attrs = ti.GetCustomAttributes(typeof(DataContractAttribute), true);
            for (int i = 0; i < attrs.Length; i++)
            {
                var attr = (Attribute)(attrs[i]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generate serialization maps within an assembly in the background (reflection is then only used once).
        /// </summary>
        /// <param name="assembly">The data serialization library to search.</param>
        private static void GenerateMappings(System.Reflection.Assembly assembly)
        {
            // skip any assembilies that this library has already evaluated. The scan runs under
            // the lock, so a second thread asking for a map waits until every type of the assembly
            // is mapped instead of reading derived types that are not registered yet.
            lock (_loaded)
            {
                if (_loaded.Contains(assembly))
                {
                    return;
                }
                _loaded.Add(assembly);

                // skip assemblies that dont use this library
                if (!Utility.UsesEnterpriseCore(assembly))
                {
                    return;
                }
                // search for any serializaiton instructions
                foreach (var type in assembly.DefinedTypes)
                {
                    if (type.IsClass || type.IsValueType || type.IsInterface)
                    {
                        // fromBackground is true so these nested calls do not start assembly scans of
                        // their own. Only the caller's own assembly is scanned eagerly.
                        Generate(type.AsType(), true);
                    }
                }
            }
        }

        internal void BuildNodeCollection(bool serializeAllPublic)
        {
            // Root attributes run first because AppendToBaseTypes registers this map by its full
            // name, which needs Name and Namespace to be set already.
            GetRootAttributes();
            AppendToBaseTypes();

            // if not a class then concrete evaluation ends at attributes
            if ((!TypeDetail.IsClass && !TypeDetail.IsValueType) || TypeDetail.IsGenericTypeDefinition || TypeDetail.ContainsGenericParameters)
            {
                return;
            }

            BuildEnumerationRules();

            foreach (var item in TypeDetail.DeclaredProperties)
            {
                // serializeAllPublic applies only to members declared on this type. Members
                // imported from base classes need explicit attributes to be mapped.
                ReviewDataMember(item, serializeAllPublic);
            }
            foreach (var item in TypeDetail.DeclaredFields)
            {
                ReviewDataMember(item, serializeAllPublic);
            }
            // Members of base classes are added to this map directly, so a derived map lists its
            // inherited members without following the base map.
            if (TypeBase != TypeDetail.BaseType)
            {
                ImportBaseTypeMembers(TypeDetail.BaseType);
            }

            // Lists and properties are written in Order, then by default name. Attributes and text
            // keep the order in which they were declared.
            Lists.Sort(SortMappings);
            Properties.Sort(SortMappings);
        }

        private void ImportBaseTypeMembers(Type type)
        {
            // The walk stops at object and ValueType, because their members are never part of the
            // data.
            if (type == null || type == typeof(object) || type == typeof(ValueType)) return;
            TypeInfo ti = type.GetTypeInfo();
            foreach (var item in ti.DeclaredProperties)
            {
                ReviewDataMember(item, false);
            }
            foreach (var item in ti.DeclaredFields)
            {
                ReviewDataMember(item, false);
            }
            if (type != ti.BaseType)
            {
                ImportBaseTypeMembers(ti.BaseType);
            }
        }

        private void AppendToBaseTypes()
        {
            // add to the known types
            if (TypeDetail.BaseType != null
                && TypeDetail.BaseType != typeof(object)
                && TypeDetail.BaseType != typeof(ValueType))
            {
                // The base type's map is created or fetched first, and then this type is
                // registered with it as a derived type. The chain up to the root is registered the
                // same way, through the recursion in AppendDerivedType.
                var other = Generate(TypeDetail.BaseType);
                other.AppendDerivedType(this);
                _implementedTypes.Add(other);
            }
            // Every implemented interface, including inherited ones, also learns about this type.
            // An interface's map therefore lists all classes that implement it.
            foreach (var item in TypeDetail.ImplementedInterfaces)
            {
                var face = Generate(item);
                face.AppendDerivedType(this);
                _implementedTypes.Add(face);
            }
        }
        /// <summary>
        /// A direct call adds the type to _derivedTypes and to DerivedTypeMap. A recursive call
        /// from a descendant adds only the name entry, so _derivedTypes keeps just the direct
        /// children while DerivedTypeMap covers every descendant.
        /// </summary>
        private void AppendDerivedType(SerializationMap map, bool recursive = false)
        {
            lock (this)
            {
                if (!recursive && !(_derivedTypes.Contains(map.TypeBase)))
                {
                    _derivedTypes.Add(map.TypeBase);
                }
                SerializationMap smap = null;
                var name = map.GetFullName();
                // If two derived types share a full name, the first one registered keeps the entry
                // and later ones are ignored.
                if (!DerivedTypeMap.TryGetValue(name, out smap))
                {
                    // auto register the V3 object rule along side the V1 and V2 formats
                    DerivedTypeMap.Add(name, map);
                }
            }
            // use background recursion
            for (int i = 0; i < _implementedTypes.Count; i++)
            {
                _implementedTypes[i].AppendDerivedType(map, true);
            }
        }

        #region Scan Attributes

        private void GetRootAttributes()
        {
            Collection = DynamicCollection.Get(TypeBase);
            
            // A PrimaryKey attribute can be inherited from a base class. Only the first one
            // becomes the default attribute value.
            var key = TypeDetail.GetCustomAttributes(typeof(PrimaryKeyAttribute), true) as PrimaryKeyAttribute[];
            if (key.Length > 0)
            {
                DefaultAttributeValue = key[0];
            }

            var atts = TypeDetail.GetCustomAttributes(typeof(DataRootAttribute), false) as DataRootAttribute[];
            // With no DataRoot attribute the element name comes from the CLR type name, and the
            // namespace stays null.
            if (atts.Length == 0)
            {
                Name = BuildTypeName(TypeBase);
                IgnoreEnumerator = false;
                return;
            }
            // If several DataRoot attributes are present, the last one returned supplies every
            // root setting.
            Name = atts[atts.Length-1].Name;
            Namespace = atts[atts.Length-1].Namespace;
            IgnoreEnumerator = atts[atts.Length-1].IgnoreEnumerator;
            PrivateSetterAccess = atts[atts.Length-1]._privateSetter;
            TypeField = atts[atts.Length-1].TypeField;
            ItemsField = atts[atts.Length-1].ItemsField;
            DefaultType = atts[atts.Length-1].DefaultType;
            DefaultCollection = atts[atts.Length-1].DefaultCollection;

            // A DataRoot with an empty name still sets the namespace and other options, but the
            // name falls back to the type-derived form.
            if (string.IsNullOrEmpty(Name))
            {
                Name = BuildTypeName(TypeBase);
            }
        }

        /// <summary>
        /// Builds a readable element name without generic arity marks. For example, int[] becomes
        /// "ArrayOfInt32", List&lt;int&gt; becomes "ListOfInt32", and Dictionary&lt;string,int&gt;
        /// becomes "DictionaryOfStringAndInt32".
        /// </summary>
        private static string BuildTypeName(Type type)
        {
            if (type.IsArray)
            {
                return "ArrayOf" + BuildTypeName(type.GetElementType());
            }
            var idx = type.Name.LastIndexOf('`');
            if (idx < 0)
            {
                return type.Name;
            }
            var name = type.Name.Substring(0, idx);
            var types = type.GetTypeInfo().GenericTypeArguments;
            // Open generic definitions have no type arguments. For them only the arity mark is
            // stripped, so List<> becomes "List".
            if (types.Length > 0)
            {
                name += "Of" + BuildTypeName(types[0]);
                for (int i = 1; i < types.Length; i++)
                {
                    name += "And" + BuildTypeName(types[i]);
                }
            }
            return name;
        }

        private void BuildEnumerationRules()
        {
            // Only attributes declared on this type are read, not inherited ones. Type-level
            // enumeration rules therefore do not flow to derived classes.
            var global = new List<DataEnumerationAttribute>();
            var derrived = new List<DynamicDataEnumerationAttribute>();

            var attrs = TypeDetail.GetCustomAttributes(false);
            foreach (var attr in attrs)
            {
                if (attr is DataEnumerationAttribute)
                {
                    global.Add(attr as DataEnumerationAttribute);
                }
                else if (attr is DynamicDataEnumerationAttribute)
                {
                    derrived.Add(attr as DynamicDataEnumerationAttribute);
                }
            }

            // Enumeration stays null when no enumeration attribute is present. Callers must treat
            // null as "no rules".
            if (global.Count == 0 && derrived.Count == 0)
                return;

            Enumeration = new DataEnumerationRules();
            Enumeration.AllowDerivedTypes = (derrived.Count > 0);

            for (int i = 0; i < global.Count; i++)
            {
                var erm = BuildEnumerationMap(global[i]);
                // Rules with a Type apply to items of that type, and a later rule for the same
                // Type replaces an earlier one. A rule without a Type becomes the default, and the
                // last such rule wins.
                if (global[i].Type != null)
                {
                    if (Enumeration.TypeMaps.ContainsKey(global[i].Type))
                    {
                        Enumeration.TypeMaps[global[i].Type] = erm;
                    }
                    else
                    {
                        Enumeration.TypeMaps.Add(global[i].Type, erm);
                    }
                }
                else
                {
                    Enumeration.DefaultMap = erm;
                }
            }
        }

        private void ReviewDataMember(MemberInfo member, bool serializeAllPublic)
        {
            // Keys are read before the ignore check, so a member marked IgnoreData can still serve
            // as a data key while not being written.
            ReviewDataKeys(member);

            var ignore = member.GetCustomAttributes(_ignoreAttr, false) as IgnoreDataAttribute[];
            if (ignore.Length > 0)
            {
                return;
            }
            // The first matching kind wins, in this order: attribute, list, property, text. A
            // member carrying several kinds is mapped only as the first.
            if (ReviewDataAttributes(member))
            {
                return;
            }
            if (ReviewDataLists(member))
            {
                return;
            }
            if (ReviewDataProperty(member))
            {
                return;
            }
            if (ReviewDataText(member))
            {
                return;
            }
            // Unattributed members are kept only when every public member is to be serialized.
            // Order -1 sorts them ahead of members with default or positive order.
            if (serializeAllPublic && (member as FieldInfo)?.IsPublic != false)
            {
                var list = new DataListMap()
                {
                    MemberInfo = member,
                    Name = member.Name,
                    Order = -1
                };
                Lists.Add(list);
            }
        }

        private bool ReviewDataKeys(MemberInfo member)
        {
            var atts = member.GetCustomAttributes(_keyAttr, true) as DataKeyAttribute[];
            if (atts.Length == 0)
            {
                return false;
            }
            var name = new DataKeyMap()
            {
                KeyType = atts[0].KeyType,
                MemberInfo = member,
                Name = atts[0].Name,
            };
            switch (name.KeyType)
            {
                case DataKeyType.Local:
                    // Each object may declare at most one Local, Global and Friendly key. A second
                    // one throws while the map is being built, so Generate fails for that type.
                    if (Keys.Local != null) throw new ArgumentException("Cannot declare multiple data keys of the same type [Local] on an object.");
                    Keys.Local = name;
                    break;
                case DataKeyType.Global:
                    if (Keys.Global != null) throw new ArgumentException("Cannot declare multiple data keys of the same type [Global] on an object.");
                    Keys.Global = name;
                    break;
                case DataKeyType.Friendly:
                    if (Keys.Friendly != null) throw new ArgumentException("Cannot declare multiple data keys of the same type [Friendly] on an object.");
                    Keys.Friendly = name;
                    break;
                case DataKeyType.Named:
                    // Named keys must have distinct names per object. The same name on a base and
                    // a derived member also throws, because base members are imported into the
                    // same map.
                    if (Keys.Named.ContainsKey(name.Name)) throw new ArgumentException(string.Format("Cannot declare multiple data keys of the same name [{0}] on an object.", name.Name));
                    Keys.Named.Add(name.Name, name);
                    break;
                default: break;
            }
            return true;
        }

        private bool ReviewDataAttributes(MemberInfo member)
        {
            var attributes = new List<DataAttributeAttribute>();
            var attrs = member.GetCustomAttributes(false);
            foreach (var attr in attrs)
            {
                if (attr is DataAttributeAttribute)
                {
                    attributes.Add(attr as DataAttributeAttribute);
                }
            }
            if (attributes.Count == 0)
            {
                return false;
            }
            // An inherited DataMember attribute is kept with the map. Only the first one is used.
            var dataMemberAtt = member.GetCustomAttributes(_dataMemberAttr, true) as DataMemberAttribute[];
            var dataAttribute = new DataAttributeMap()
            {
                MemberInfo = member,
                Format = attributes[0].Format,
                Value = attributes[0].Value,
                TargetName = attributes[0].TargetName,
                Name = (string.IsNullOrEmpty(attributes[0].Name) ? member.Name : attributes[0].Name),
                DataMember = dataMemberAtt.Length > 0 ? dataMemberAtt[0] : null,
            };
            // Only the first DataAttribute on a member is used. Any others are ignored.
            attributes[0].AppendDataSets(dataAttribute);
            Attributes.Add(dataAttribute);
            return true;
        }

        private bool ReviewDataLists(MemberInfo member)
        {
            // get service map attributes for the service operation
            var lists = new List<DataListAttribute>();
            var dynamics = new List<DynamicDataListAttribute>();

            var attrs = member.GetCustomAttributes(false);
            foreach (var attr in attrs)
            {
                if (attr is DataListAttribute)
                {
                    lists.Add(attr as DataListAttribute);
                }
                else if (attr is DynamicDataListAttribute)
                {
                    dynamics.Add(attr as DynamicDataListAttribute);
                }
            }
            if (lists.Count == 0 && dynamics.Count == 0)
            {
                return false;
            }
            var dataMemberAtt = member.GetCustomAttributes(_dataMemberAttr, true) as DataMemberAttribute[];
            var fullListing = new DataListMap()
            {
                MemberInfo = member,
                Name = null,

                DataMember = (dataMemberAtt.Length > 0 ? dataMemberAtt[0] : null),
                AllowDerivedTypes = (dynamics.Count > 0),

            };
            // A dynamic list sets the name first. A DataList without a Type that follows then
            // replaces it, or member.Name is used when that list's Name is blank.
            if (fullListing.AllowDerivedTypes)
            {
                fullListing.Name = dynamics[0].Name;
                dynamics[0].AppendOutput(fullListing);
            }

            for (int i = 0; i < lists.Count; i++)
            {
                // A DataList without a Type describes the list element itself, and a later one
                // overwrites an earlier one. A DataList with a Type adds a per-item-type rule, and
                // a later rule for the same Type replaces the earlier one.
                if (lists[i].Type == null)
                {
                    fullListing.Name = (!string.IsNullOrWhiteSpace(lists[i].Name) ? lists[i].Name : member.Name);
                    fullListing.Namespace = lists[i].Namespace;
                    fullListing.Order = lists[i].Order;
                    fullListing.Format = lists[i].Format;
                    fullListing.IgnoreAfter = lists[i].IgnoreAfter;
                    fullListing.Value = lists[i].Value;
                    fullListing.TargetName = lists[i].TargetName;
                    lists[i].AppendDataSets(fullListing);
                    lists[i].AppendOutput(fullListing);
                }
                else
                {
                    var subListing = new DataEnumerationMap()
                    {
                        Name = lists[i].Name,
                        Namespace = lists[i].Namespace,
                        Value = lists[i].Value,
                        TargetName = lists[i].TargetName,
                        Format = lists[i].Format,
                        Order = lists[i].Order,
                        IsRequired = lists[i].IsRequired,
                    };
                    lists[i].AppendDataSets(subListing);
                    lists[i].AppendOutput(subListing);
                    if (fullListing.TypeMaps.ContainsKey(lists[i].Type))
                    {
                        fullListing.TypeMaps[lists[i].Type] = subListing;
                    }
                    else
                    {
                        fullListing.TypeMaps.Add(lists[i].Type, subListing);
                    }
                }
            }
            // If no attribute gave a name, the member name is used, so every list has a non-blank
            // name.
            if (string.IsNullOrWhiteSpace(fullListing.Name))
            {
                fullListing.Name = member.Name;
            }
            Lists.Add(fullListing);
            return true;
        }

        private bool ReviewDataProperty(MemberInfo member)
        {
            // get service map attributes for the service operation
            var lists = new List<DataPropertyAttribute>();
            var enums = new List<DataEnumerationAttribute>();
            var dynamics = new List<DynamicDataPropertyAttribute>();
            var derrived = new List<DynamicDataEnumerationAttribute>();

            var attrs = member.GetCustomAttributes(false);
            foreach (var attr in attrs)
            {
                if (attr is DataPropertyAttribute)
                {
                    lists.Add(attr as DataPropertyAttribute);
                }
                else if (attr is DataEnumerationAttribute)
                {
                    enums.Add(attr as DataEnumerationAttribute);
                }
                else if (attr is DynamicDataPropertyAttribute)
                {
                    dynamics.Add(attr as DynamicDataPropertyAttribute);
                }
                else if (attr is DynamicDataEnumerationAttribute)
                {
                    derrived.Add(attr as DynamicDataEnumerationAttribute);
                }
            }
            if (lists.Count == 0 && enums.Count == 0 && dynamics.Count == 0 && derrived.Count == 0)
            {
                return false;
            }
            var dataMemberAtt = member.GetCustomAttributes(_dataMemberAttr, true) as DataMemberAttribute[];
            var fullListing = new DataPropertyMap()
            {
                MemberInfo = member,
                Name = null,
                Enumeration = new DataEnumerationRules()
                {
                    AllowDerivedTypes = (derrived.Count > 0),
                },
                DataMember = (dataMemberAtt.Length > 0 ? dataMemberAtt[0] : null),
                AllowDerivedTypes = (dynamics.Count > 0),

            };
            // DataProperty takes priority over DynamicDataProperty. Only the first of each is
            // used, and a dynamic property is applied only when no DataProperty exists.
            if (lists.Count > 0)
            {
                fullListing.Name = lists[0].Name;
                fullListing.Namespace = lists[0].Namespace;
                fullListing.Format = lists[0].Format;
                fullListing.Order = lists[0].Order;
                fullListing.IgnoreAfter = lists[0].IgnoreAfter;
                lists[0].AppendDataSets(fullListing);
                lists[0].AppendOutput(fullListing);
            }
            else if (dynamics.Count > 0)
            {
                fullListing.Name = dynamics[0].Name;
                dynamics[0].AppendDataSets(fullListing);
                dynamics[0].AppendOutput(fullListing);

            }
            for (int i = 0; i < enums.Count; i++)
            {
                var erm = BuildEnumerationMap(enums[i]);
                if (enums[i].Type != null)
                {
                    if (fullListing.Enumeration.TypeMaps.ContainsKey(enums[i].Type))
                    {
                        fullListing.Enumeration.TypeMaps[enums[i].Type] = erm;
                    }
                    else
                    {
                        fullListing.Enumeration.TypeMaps.Add(enums[i].Type, erm);
                    }
                }
                else
                {
                    fullListing.Enumeration.DefaultMap = erm;
                }
            }
            // Derived enumeration output is used only when no untyped DataEnumeration supplied a
            // default map. An explicit default therefore always overrides it.
            if (fullListing.Enumeration.DefaultMap == null && derrived.Count > 0)
            {
                derrived[0].AppendOutput(fullListing.Enumeration);
            }
            if (string.IsNullOrWhiteSpace(fullListing.Name))
            {
                fullListing.Name = member.Name;
            }
            Properties.Add(fullListing);
            return true;
        }

        /// <summary>
        /// Copies the attribute settings into a new map and then lets the attribute add its own
        /// data sets and output rules.
        /// </summary>
        private DataEnumerationMap BuildEnumerationMap(DataEnumerationAttribute item)
        {
            var erm = new DataEnumerationMap()
            {
                Name = item.Name,
                Namespace = item.Namespace,
                Value = item.Value,
                TargetName = item.TargetName,
                Format = item.Format,
                Order = item.Order,
                IsRequired = item.IsRequired,
            };
            item.AppendDataSets(erm);
            item.AppendOutput(erm);
            return erm;
        }

        private bool ReviewDataText(MemberInfo member)
        {
            var atts = member.GetCustomAttributes(_textAttr, true) as DataTextAttribute[];
            if (atts.Length == 0)
            {
                return false;
            }
            // Only one member per element may be written as the text content. A second one throws,
            // and this includes a text member imported from a base class.
            if (Text != null) throw new ArgumentException("An element cannot contain more than one member serialized as DataText.");
            Text = new DataTextMap()
            {
                Name = string.IsNullOrEmpty(atts[0].Name) ? member.Name : atts[0].Name,
                MemberInfo = member,
                Format = atts[0].Format,
                Value = atts[0].Value,
                TargetName = atts[0].TargetName,
            };
            atts[0].AppendDataSets(Text);
            return true;
        }
        #endregion

        /// <summary>
        /// Lower Order comes first. Ties are broken by default name using a culture-sensitive
        /// compare, so members with equal order come out alphabetically.
        /// </summary>
        public static int SortMappings(DataBaseMap left, DataBaseMap right)
        {
            int comp = left.Order.CompareTo(right.Order);
            if (comp != 0)
            {
                return comp;
            }
            var lfn = left.GetDefaultName();
            var rfn = right.GetDefaultName();
            return string.Compare(lfn, rfn);
        }
        static Type[] _primatives = new Type[] 
        {
            typeof(Guid), typeof(TimeSpan), typeof(DateTimeOffset), typeof(byte[])
        };
        /// <summary>
        /// Also used as the lock that guards additions to the cache.
        /// </summary>
        readonly static Dictionary<Type, SerializationMap> _maps = new Dictionary<Type, SerializationMap>();

        // Reads take the lock too, since Dictionary does not guard a read running while another
        // thread adds.
        private static bool TryGetMap(Type graph, out SerializationMap data)
        {
            lock (_maps)
                return _maps.TryGetValue(graph, out data);
        }

        static HashSet<System.Reflection.Assembly> _loaded = new HashSet<System.Reflection.Assembly>();
        static Type _ignoreAttr = typeof(IgnoreDataAttribute);
        static Type _keyAttr = typeof(DataKeyAttribute);
        static Type _dataMemberAttr = typeof(System.Runtime.Serialization.DataMemberAttribute);
        static Type _textAttr = typeof(DataTextAttribute);
    }

    /// <summary>
    /// V3+ Serialization class supporting FullName resolution.
    /// </summary>
    public class SerializationName
    {
        /// <summary>
        /// Constructs a V3 name used in multiplexed from the given name elements.
        /// </summary>
        /// <param name="name">The local name, by default the class name.</param>
        /// <param name="ns">The namespace; optional, but should be populated for WCF compliances.</param>
        public SerializationName(string name, string ns = null)
        {
            Name = name;
            Namespace = ns;
        }
        /// <summary>
        /// The local name, which defaults to the class name without namespaces.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The namespace, which defaults to null when not overriden with attributes.
        /// </summary>
        public string Namespace { get; set; }

        /// <summary>
        /// Returns a valid name with the namespace element properly urlencoded.
        /// </summary>
        /// <returns>A valid fullname, for example Root@Some%2EDomain%2Ecom.</returns>
        public string GetFullName()
        {
            return GetFullName(Name, Namespace);
        }
        /// <summary>
        /// Returns a valid name with the namespace element properly urlencoded.
        /// </summary>
        /// <param name="name">The name to include as the local part of the element.</param>
        /// <param name="ns">The namespace to include, will be escaped.</param>
        /// <returns>A valid fullname, for example Root@Some%2EDomain%2Ecom.</returns>
        public static string GetFullName(string name, string ns = null)
        {
            if (string.IsNullOrWhiteSpace(ns))
            {
                return Uri.EscapeDataString(name.Trim());
            }
            return Uri.EscapeDataString(name.Trim()) + "@" + Uri.EscapeDataString(ns.Trim());
        }
        /// <summary>
        /// Splits a fullname into the its consituents parts, unescaping and re-escaping.
        /// </summary>
        /// <param name="name">The full name to split, for example Root@Example.com.</param>
        /// <returns>The name elements from the format.</returns>
        public static SerializationName ParseFullName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            // Only a bare '@' separates the name from the namespace. More than one gives three or
            // more parts, and the method then returns null.
            var parts = name.Split(new char[] { '@' });
            if (parts.Length == 0 || string.IsNullOrWhiteSpace(parts[0]))
            {
                return null;
            }
            if (parts.Length == 1)
            {
                return new SerializationName(Uri.UnescapeDataString(parts[0].Trim()));
            }
            if (parts.Length == 2)
            {
                var local = Uri.UnescapeDataString(parts[0].Trim());
                // A trailing '@' with nothing after it gives a null namespace rather than an empty
                // one. For example, "Root@" parses to name "Root" with no namespace.
                var uriNS = (string.IsNullOrWhiteSpace(parts[1]) ? null : Uri.UnescapeDataString(parts[1].Trim()));
                return new SerializationName(local, uriNS);
            }
            return null;
        }
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class StringParserAttribute : Attribute
    {
        public StringParserAttribute()
            : base()
        {
        }
    }
}
