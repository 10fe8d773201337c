/*
 * Describes how one type is serialized: its wire name, the settings copied from
 * DataObjectAttribute, the map of its collection items, its base and interface maps, and its
 * ordered member maps. A resolver creates the map, registers it, and then calls Setup with a
 * callback that finds or builds maps for other types. Setup applies the root settings, then links
 * the base type and interfaces and registers this map in their ImplementedBy lists, and scans
 * members last. Without an attribute, only constructor and collection data are filled in. Static
 * helpers follow DefaultType chains and build maps for types the resolver does not hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    public class TypeMap : ITypeMap
    {
		public Type Type {get;private set;}
		public bool IsOptional {get {return false;}}
		public string Name {get; protected internal set;}
		public string Namespace{get; protected internal set;}
		public DynamicType TypeManagement {get;protected internal set;}
		public NewObjectDelegate DefaultConstructor {get;protected internal set;}
		public IPropertyMapCollection Properties {get {return _properties;}}
		public IDependencyMapCollection Dependencies {get {return _dependencies;}}
		public ITypeMap BaseType {get;protected internal set;}
		public ITypeMapCollection Interfaces {get {return _interfaces;}}
		public IDerivedTypeCollection ImplementedBy {get;private set;}
		public string ItemsField{get;protected internal set;}
		public string TypeField{get;protected internal set;}
		public ITypeMap DefaultType{get;protected internal set;}
		public ITypeMap DefaultCollection{get;protected internal set;}
		public ITypeMap DefaultDictionary {get;protected internal set;}
		public ITypeMap CollectionValue{get;protected internal set;}
		public IPropertyMap ValueProperty {get;protected internal set;}
		public IPropertyMap CollectionProperty {get;protected internal set;}
		public IPropertyMap DictionaryProperty {get;protected internal set;}
		/// <summary>
		/// Depth and size start unbounded; SetupRoot replaces them with the attribute's values.
		/// </summary>
		public int MaximumDepth {get;protected internal set;} = int.MaxValue;
		public long MaximumSize {get;protected internal set;} = long.MaxValue;
		public DataAccessMode Access {get;protected internal set;}
		public DataPrimitiveType PrimitiveType {get;set;}
		public EmitValue EmitNull {get;set;}
		public EmitValue EmitDefaultValue {get;set;}
		/// <summary>
		/// SetupProperties uses this comparer both for the property collection and for the set of
		/// names already taken.
		/// </summary>
		public StringComparer Comparison {get;set;} = StringComparer.OrdinalIgnoreCase;

		private PropertyMapCollection _properties;
		private DependencyMapCollection _dependencies;
		private TypeMapCollection _interfaces = new TypeMapCollection();
		/// <summary>
		/// DeclaredOnly limits each GetProperties or GetFields call to one level, which is why
		/// ImportBaseTypeMembers walks the base chain; this also reaches private members declared
		/// in base types.
		/// </summary>
		private static readonly BindingFlags _memberBindings = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		private static readonly Type _anomalyBaseType = typeof(ServiceModel.IAnomalyContainer);

		public TypeMap(Type forType)
		{
			Type = forType;
			ImplementedBy = new DerivedTypeCollection(this);
		}

		public string GetFullName()
		{
			return SerializationName.GetFullName(Name, Namespace);
		}

		/// <summary>
		/// Follows DefaultType to the end of the chain and stops before any type already seen. For
		/// example, A→B→A returns B, and a map whose default is its own type returns that map.
		/// </summary>
		public static ITypeMap GetDefaultType(ITypeMap map)
		{
			if (map.DefaultType == null)
			{
				return map;
			}
			if (map.Type == map.DefaultType.Type)
			{
				return map;
			}
			ITypeMap typeMap = map.DefaultType;
			HashSet<Type> typeTree = new HashSet<Type>()
			{
				map.Type,
				typeMap.Type
			};
			while (typeMap.DefaultType != null && !typeTree.Contains(typeMap.DefaultType.Type))
			{
				typeMap = typeMap.DefaultType;
				typeTree.Add(typeMap.Type);
			}
			return typeMap;
		}

		/// <summary>
		/// At each step DefaultCollection is preferred over DefaultType. For example, if
		/// A.DefaultCollection is L, L has only DefaultType M, and M has neither, the walk goes
		/// A→L→M and returns M; a type already seen ends the walk.
		/// </summary>
		public static ITypeMap GetDefaultCollection(ITypeMap map)
		{
			ITypeMap typeMap;
			if (map.DefaultCollection != null)
			{
				typeMap = map.DefaultCollection;
			}
			else if (map.DefaultType != null)
			{
				typeMap = map.DefaultType;
			}
			else
			{
				return map;
			}
			if (map.Type == typeMap.Type)
			{
				return map;
			}
			HashSet<Type> typeTree = new HashSet<Type>()
			{
				map.Type,
				typeMap.Type
			};
			while (true)
			{
				var iterate = typeMap.DefaultCollection ?? typeMap.DefaultType;
				if (iterate == null || typeTree.Contains(iterate.Type))
				{
					break;
				}
				typeMap = iterate;
				typeTree.Add(typeMap.Type);
			}
			return typeMap;
		}

		/// <summary>
		/// Same walk as GetDefaultCollection, except that DefaultDictionary is preferred over
		/// DefaultType at each step.
		/// </summary>
		public static ITypeMap GetDefaultDictionary(ITypeMap map)
		{
			ITypeMap typeMap;
			if (map.DefaultDictionary != null)
			{
				typeMap = map.DefaultDictionary;
			}
			else if (map.DefaultType != null)
			{
				typeMap = map.DefaultType;
			}
			else
			{
				return map;
			}
			if (map.Type == typeMap.Type)
			{
				return map;
			}
			HashSet<Type> typeTree = new HashSet<Type>()
			{
				map.Type,
				typeMap.Type
			};
			while (true)
			{
				var iterate = typeMap.DefaultDictionary ?? typeMap.DefaultType;
				if (iterate == null || typeTree.Contains(iterate.Type))
				{
					break;
				}
				typeMap = iterate;
				typeTree.Add(typeMap.Type);
			}
			return typeMap;
		}

		public static ITypeMap SetupObject()
		{
			var map = new TypeMap(typeof(object));
			map.TypeManagement = DynamicType.Get(map.Type);
			return map;
		}

		public static ITypeMap SetupDictionary()
		{
			// Builds an unregistered map for a string-keyed dictionary whose values use a bare
			// object map.
			var map = new TypeMap(typeof(Dictionary<string, object>));
			map.TypeManagement = DynamicType.Get(map.Type);
			map.CollectionValue = SetupObject();
			return map;
		}

		/// <summary>
		/// Builds an unregistered map without reading attributes. Optional&lt;T&gt; is unwrapped,
		/// the item map comes from the resolver or is built recursively, and the result is wrapped
		/// as optional again.
		/// </summary>
		public static ITypeMap Setup(Type forType, ISerializationTypeResolver typeResolver)
		{
			var optional = SerializationTypeResolver.IsOptionalMapping(forType);
			if (optional != null)
			{
				forType = optional;
			}
			var typeMap = new TypeMap(forType);
			typeMap.TypeManagement = DynamicType.Get(typeMap.Type);
			typeMap.DefaultConstructor = typeMap.TypeManagement.Constructor.DefaultConstructor;
			if (typeMap.TypeManagement.Collection.ImplementsAdd || typeMap.TypeManagement.Collection.IsArray)
			{
				// Lists and arrays take their item type from the first generic argument.
				// Dictionaries use the second, the value type; the key type is not mapped here.
				typeMap.CollectionValue = SetupTypeMap(typeMap.TypeManagement.Collection.GenericArguments[0], typeResolver);
			}
			else if (typeMap.TypeManagement.Collection.IsDictionary)
			{
				typeMap.CollectionValue = SetupTypeMap(typeMap.TypeManagement.Collection.GenericArguments[1], typeResolver);
			}
			if (optional == null)
			{
				return typeMap;
			}
			return new OptionalTypeMap(typeMap);
		}

		internal static ITypeMap SetupTypeMap(Type type, ISerializationTypeResolver typeResolver)
		{
			if (type == null)
			{
				return null;
			}
			ITypeMap typeMap = typeResolver.GetTypeMap(type);
			if (typeMap != null)
			{
				return typeMap;
			}
			return Setup(type, typeResolver);
		}

		public virtual void Setup(Func<Type, ITypeMap> mapType, DataObjectAttribute attribute)
		{
			// Also runs with a null attribute, which is how ForceGetTypeMap builds maps for member
			// types without an attribute.
			TypeManagement = DynamicType.Get(Type);
			DefaultConstructor = TypeManagement.Constructor.DefaultConstructor;
			if (TypeManagement.Collection.ImplementsAdd || TypeManagement.Collection.IsArray)
			{
				CollectionValue = ForceGetTypeMap(TypeManagement.Collection.GenericArguments[0], mapType);
			}
			else if (TypeManagement.Collection.IsDictionary)
			{
				CollectionValue = ForceGetTypeMap(TypeManagement.Collection.GenericArguments[1], mapType);
			}
			// With no attribute the map keeps its defaults: no name, no base or interface links,
			// and Properties and Dependencies stay null.
			if (attribute == null)
			{
				return;
			}
			// SetupRoot runs first because AppendToBaseTypes reads Name and SetupProperties builds
			// its collections with Comparison.
			SetupRoot(mapType, attribute);
			AppendToBaseTypes(mapType);
			SetupProperties(mapType);
		}

		private void SetupRoot(Func<Type, ITypeMap> mapType, DataObjectAttribute attribute)
		{
			if (attribute == null)
			{
				return;
			}
			Name = attribute.Name?.Trim();
			this.Namespace = attribute.Namespace?.Trim();
			this.Access = attribute.Access;
			this.TypeField = attribute.TypeField?.Trim();
			this.ItemsField = attribute.ItemsField?.Trim();
			// The resolver's callback returns null for a null type, so defaults the attribute
			// leaves unset stay null.
			this.DefaultType = mapType(attribute.DefaultType);
			this.DefaultCollection = mapType(attribute.DefaultCollection);
			this.DefaultDictionary = mapType(attribute.DefaultDictionary);
			this.MaximumDepth = attribute.MaximumDepth;
			this.MaximumSize = attribute.MaximumSize;
			this.PrimitiveType = attribute.PrimitiveType;
			this.EmitNull = attribute.EmitNull;
			this.EmitDefaultValue = attribute.EmitDefaultValue;
			Comparison = GetComparison(attribute.Comparison);
		}

		private void AppendToBaseTypes(Func<Type, ITypeMap> mapType)
		{
			// If the callback finds no map for the base type, as with object, BaseType stays null
			// and nothing is inherited from it.
			var baseMap = mapType(Type.BaseType);
			if (baseMap != null)
			{
				BaseType = baseMap;
				ImportFromBaseType();
			}
			foreach (var impliment in Type.GetInterfaces())
			{
				var interfaceMap = mapType(impliment);
				if (interfaceMap != null)
				{
					_interfaces.Add(interfaceMap);
					ImportFromInterface(interfaceMap);
				}
			}
			// A name still empty after importing from the base type and interfaces is built from
			// the CLR type name.
			if (String.IsNullOrWhiteSpace(Name))
			{
				Name = BuildTypeName(Type);
			}
			if (baseMap != null)
			{
				// Registration waits until the final Name is known, so each ImplementedBy list
				// records the name this map serializes under.
				baseMap.ImplementedBy.Add(this, Name, Namespace);
			}
			for (int i = 0; i < _interfaces.Count; i++)
			{
				_interfaces[i].ImplementedBy.Add(this, Name, Namespace);
			}
		}

		/// <summary>
		/// PrimitiveType is inherited only when this map still has the default. An unnamed class
		/// takes the name of an abstract base called exactly &lt;ClassName&gt;Base; for example,
		/// Order deriving from abstract OrderBase uses OrderBase's name.
		/// </summary>
		private void ImportFromBaseType()
		{
			if (PrimitiveType == DataPrimitiveType.Default && BaseType.PrimitiveType != DataPrimitiveType.Default)
			{
				PrimitiveType = BaseType.PrimitiveType;
			}
			if (BaseType.Type.IsAbstract && String.IsNullOrWhiteSpace(Name))
			{
				if (String.Equals(Type.Name + "Base", BaseType.Type.Name, StringComparison.Ordinal))
				{
					Name = BaseType.Name;
				}
			}
		}

		/// <summary>
		/// An interface name is taken only when no base map exists and the interface is named
		/// I&lt;ClassName&gt;, such as ICustomer for Customer. Once Name is set, later interfaces
		/// no longer match.
		/// </summary>
		private void ImportFromInterface(ITypeMap implements)
		{
			if (PrimitiveType == DataPrimitiveType.Default && implements.PrimitiveType != DataPrimitiveType.Default)
			{
				PrimitiveType = implements.PrimitiveType;
			}
			if (BaseType == null && String.IsNullOrWhiteSpace(Name))
			{
				if (String.Equals("I" + Type.Name, implements.Type.Name, StringComparison.Ordinal))
				{
					Name = implements.Name;
				}
			}
		}

		private void SetupProperties(Func<Type, ITypeMap> mapType)
		{
			// Both collections are created before the early return, so attributed interfaces and
			// abstract types get empty, non-null collections.
			_properties = new PropertyMapCollection(this.Comparison);
			_dependencies = new DependencyMapCollection();
			if (Type.IsInterface || Type.IsAbstract)
			{
				return;
			}
			// Members are reviewed from the type itself outward through its bases. Each lookup
			// compares a member's CLR name with the serialization names already added, so an
			// earlier entry hides a later member of that name.
			HashSet<string> indexed = new HashSet<string>(Comparison);
			foreach (PropertyInfo member in Type.GetProperties(_memberBindings))
			{
				ReviewTypeMember(member, indexed, mapType);
			}
			foreach (FieldInfo member in Type.GetFields(_memberBindings))
			{
				ReviewTypeMember(member, indexed, mapType);
			}
			this.ImportBaseTypeMembers(Type.BaseType, indexed, mapType);
			// Sorted once at the end, by Order and then by name, through SortMappings.
			_properties.Sort(SortMappings);
		}
		/// <summary>
		/// Values without a case here fall back to OrdinalIgnoreCase.
		/// </summary>
		public static StringComparer GetComparison(StringComparison compare)
		{
			switch (compare)
			{
				case StringComparison.Ordinal:
					return StringComparer.Ordinal;
				case StringComparison.OrdinalIgnoreCase:
					return StringComparer.OrdinalIgnoreCase;
				case StringComparison.CurrentCulture:
					return StringComparer.CurrentCulture;
				case StringComparison.CurrentCultureIgnoreCase:
					return StringComparer.CurrentCultureIgnoreCase;
			}
			return StringComparer.OrdinalIgnoreCase;
		}

		private void ImportBaseTypeMembers(Type type, HashSet<string> indexed, Func<Type, ITypeMap> mapType)
		{
			// The recursion stops at object and ValueType, so their members are never reviewed.
			if (type == null || type == typeof(object) || type == typeof(ValueType))
			{
				return;
			}
			foreach (PropertyInfo member in type.GetProperties(_memberBindings))
			{
				ReviewTypeMember(member, indexed, mapType);
			}
			foreach (FieldInfo member in type.GetFields(_memberBindings))
			{
				ReviewTypeMember(member, indexed, mapType);
			}
			ImportBaseTypeMembers(type.BaseType, indexed, mapType);
		}

		/// <summary>
		/// Compares by Order first and then by name with culture-sensitive String.Compare; for
		/// example, orders 1, 0 and 0 named b, c and a sort as a, c, b.
		/// </summary>
		public static int SortMappings(IPropertyMap left, IPropertyMap right)
		{
			var result = left.Order.CompareTo(right.Order);
			if (result != 0)
			{
				return result;
			}
			var lname = left.Name ?? left.Member.Name;
			var rname = right.Name ?? right.Member.Name;
			return String.Compare(lname, rname);
		}

		private void ReviewTypeMember(MemberInfo member, HashSet<string> indexed, Func<Type, ITypeMap> mapType)
		{
			if (indexed.Contains(member.Name))
			{
				return;
			}
			var attrs = GetCustomAttributes(member);
			PropertyMap propertyMap = null;
			List<Attribute> mapAttributes = new List<Attribute>();
			foreach (var attr in attrs)
			{
				// Dependency attributes are handled apart from property attributes, so one member
				// can add both a dependency and a property.
				if (attr is IDataDependencyAttribute dependency)
				{
					AppendDependencyMap(_dependencies, member, dependency);
				}
				if (attr is IDataPropertyAttribute dataProperty)
				{
					// Only the first data-property attribute creates the map and is stored in
					// Attributes; that one and every later attribute are merged through ApplyTo in
					// order.
					if (propertyMap == null)
					{
						propertyMap = new PropertyMap()
						{
							Member = member,
							Attributes = mapAttributes
						};
						if (member is PropertyInfo property)
						{
							propertyMap.ReturnValue = ForceGetTypeMap(property.PropertyType, mapType);
						}
						else if (member is FieldInfo field)
						{
							propertyMap.ReturnValue = ForceGetTypeMap(field.FieldType, mapType);
						}
						propertyMap.Accessor = DynamicProperty.Get(member);
						// Members of type Optional<T> use PropertyMap's optional accessors in
						// place of the raw getter and setter.
						if (!propertyMap.ReturnValue.IsOptional)
						{
							propertyMap.GetMethod = propertyMap.Accessor.GetMethod;
							propertyMap.SetMethod = propertyMap.Accessor.SetMethod;
						}
						else
						{
							propertyMap.SetupForOptional();
							propertyMap.TryGetMethod = propertyMap.TryGetOptionalValue;
							propertyMap.GetMethod = propertyMap.GetOptionalValue;
							propertyMap.SetMethod = propertyMap.SetOptionalValue;
						}
						mapAttributes.Add(attr);
					}
					ApplyTo(propertyMap, dataProperty);
				}
			}
			if (propertyMap != null)
			{
				if (String.IsNullOrWhiteSpace(propertyMap.Name))
				{
					propertyMap.Name = propertyMap.Member.Name;
				}
				// The serialization name is added rather than the member name, which is what later
				// members are checked against.
				indexed.Add(propertyMap.Name);
				_properties.Add(propertyMap);
			}
		}

		/// <summary>
		/// The dependency type comes from the attribute, or else from the member's type. A
		/// ServiceDiscoveryAttribute on that type marks the dependency discoverable and fills in
		/// only the service name, version and default type that the dependency attribute left
		/// empty.
		/// </summary>
		internal static void AppendDependencyMap(DependencyMapCollection list, MemberInfo member, IDataDependencyAttribute dependency)
		{
			var map = new DependencyMap()
			{
				Member = member,
				KeyName = dependency.KeyName,
				ServiceName = dependency.ServiceName,
				ServiceVersion = dependency.ServiceVersion,
				IsDiscoverable = dependency.IsDiscoverable,
				Failover = dependency.Failover,
				DefaultType = dependency.DefaultType
			};
			map.Accessor = DynamicProperty.Get(member);
			if (dependency.DependencyType != null)
			{
				map.DependencyType = dependency.DependencyType;
			}
			else if (member is PropertyInfo property)
			{
				map.DependencyType = property.PropertyType;
			}
			else if (member is FieldInfo field)
			{
				map.DependencyType = field.FieldType;
			}
			foreach(var attr in map.DependencyType.GetCustomAttributes(false))
			{
				if (attr is Foundation.Discovery.ServiceDiscoveryAttribute serviceDiscovery)
				{
					map.IsDiscoverable = true;
					if (String.IsNullOrWhiteSpace(map.ServiceName))
					{
						map.ServiceName = serviceDiscovery.Name;
					}
					if (String.IsNullOrWhiteSpace(map.ServiceVersion))
					{
						map.ServiceVersion = serviceDiscovery.Version;
					}
					if (map.DefaultType == null && serviceDiscovery.DefaultType != null)
					{
						map.DefaultType = serviceDiscovery.DefaultType;
					}
					// Only the first ServiceDiscoveryAttribute is used.
					break;
				}
			}
			map.GetMethod = map.Accessor.GetMethod;
			map.SetMethod = map.Accessor.SetMethod;
			list.Add(map);
		}

		/// <summary>
		/// Merges one attribute into the map. Set values override earlier ones, depth and size
		/// limits can only shrink, IsRequired can only turn on, and Access is combined with bitwise
		/// AND, so an attribute can only remove access.
		/// </summary>
		private void ApplyTo(PropertyMap map, IDataPropertyAttribute prop)
		{
			if (!String.IsNullOrWhiteSpace(prop.Name))
			{
				map.Name = prop.Name.Trim();
			}
			if (prop.PrimitiveType != DataPrimitiveType.Default)
			{
				map.PrimitiveType = prop.PrimitiveType;
			}
			if (!String.IsNullOrWhiteSpace(prop.Format))
			{
				map.Format = prop.Format;
			}
			if (prop.Order != map.Order)
			{
				map.Order = prop.Order;
			}
			// For example, depths of 10 and then 5 leave 5, and 5 and then 10 also leave 5.
			if (prop.MaximumDepth < map.MaximumDepth)
			{
				map.MaximumDepth = prop.MaximumDepth;
			}
			if (prop.MaximumSize < map.MaximumSize)
			{
				map.MaximumSize = prop.MaximumSize;
			}
			if (prop.IsRequired)
			{
				map.IsRequired = true;
			}
			if (prop.EmitNull != EmitValue.Default)
			{
				map.EmitNull = prop.EmitNull;
			}
			if (prop.EmitDefaultValue != EmitValue.Default)
			{
				map.EmitDefaultValue = prop.EmitDefaultValue;
			}
			map.Access &= prop.Access;
		}

		private IEnumerable<Attribute> GetCustomAttributes(MemberInfo member)
		{
			foreach (var obj in member.GetCustomAttributes(false))
			{
				var attr = obj as Attribute;
				if (attr != null)
				{
					yield return attr;
				}
			}
		}

		/// <summary>
		/// When the callback has no map, a new map is built without an attribute, unwrapping and
		/// rewrapping Optional&lt;T&gt; as the static Setup does. The result is not registered, so
		/// each member of the same type gets its own map.
		/// </summary>
		private ITypeMap ForceGetTypeMap(Type type, Func<Type, ITypeMap> mapType)
		{
			if (type == null)
			{
				return null;
			}
			var map = mapType(type);
			if (map != null)
			{
				return map;
			}
			var optional = SerializationTypeResolver.IsOptionalMapping(type);
			if (optional != null)
			{
				type = optional;
			}
			var typeMap = new TypeMap(type);
			typeMap.Setup(mapType, null);
			if (optional == null)
			{
				return typeMap;
			}
			return new OptionalTypeMap(typeMap);
		}

		/// <summary>
		/// Anomaly containers are always named "anomaly", and arrays become ArrayOf plus the
		/// element name. Generic types drop the arity suffix and add their arguments, so
		/// Dictionary&lt;string, List&lt;int&gt;&gt; gives DictionaryOfStringAndListOfInt32.
		/// </summary>
		private static string BuildTypeName(Type type)
		{
			if (_anomalyBaseType.IsAssignableFrom(type))
			{
				return "anomaly";
			}
			if (type.IsArray)
			{
				return "ArrayOf" + BuildTypeName(type.GetElementType());
			}
			int endPosition = type.Name.LastIndexOf('`');
			if (endPosition < 0)
			{
				return type.Name;
			}
			var name = type.Name.Substring(0, endPosition);
			Type[] generics = type.GetGenericArguments();
			if (generics.Length != 0)
			{
				name += "Of" + BuildTypeName(generics[0]);
				for(int i = 1; i < generics.Length; i++)
				{
					name += "And" + BuildTypeName(generics[i]);
				}
			}
			return name;
		}
	}
}
