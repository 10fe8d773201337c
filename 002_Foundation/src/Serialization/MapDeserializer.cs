/*
 * Turns loosely typed input (dictionaries, collections, strings and other scalars) into objects
 * described by type maps, recursing through nested values. The entry points resolve an ITypeMap
 * and call DeserializeFragment, which picks a path by the shape of the input: dictionaries go to
 * PopulateFromDictionary, after an optional derived-type check through a type field; collections
 * go to PopulateFromCollection; anything else is parsed, cast or written through a value property.
 * Both population paths first prepare a destination. They reuse a compatible caller-supplied
 * object, construct one otherwise, and walk into nested dictionary or collection properties. Each
 * entry is then deserialized recursively, with a depth that is checked against the map's
 * MaximumDepth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Foundation.Discovery;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    public class MapDeserializer
    {
        /// <summary>
        /// The destination passed on is default(T): null for reference types, a boxed default value
        /// for value types. The cast back to T relies on DeserializeFragment returning a default
        /// instance rather than null for value types.
        /// </summary>
        public static T Deserialize<T>(object input, MapDeserializationOptions options = null)
        {
            return (T) Deserialize(typeof(T), input, default(T), options);
        }

        /// <summary>
        /// The map comes from the resolver in options, or from the default resolver when none is
        /// given. When the resolver knows no map for the type, TypeMap.Setup builds one.
        /// Deserialization starts at depth 0.
        /// </summary>
        public static object Deserialize(Type asType, object input, object destination = null, MapDeserializationOptions options = null)
        {
            var resolver = options?.TypeResolver ?? SerializationTypeResolver.Default;
            var map = resolver.GetTypeMap(asType)
                      ?? TypeMap.Setup(asType, resolver);

            return DeserializeFragment(map, input, 0, destination, options);
        }

        public static object Deserialize(ITypeMap map, object input, object destination = null, MapDeserializationOptions options = null)
        {
            return (DeserializeFragment(map, input, 0, destination, options));
        }

        /// <summary>
        /// Recursive core. The order of checks matters. Null input yields a default instance for
        /// value types (for example 0 for int) and null otherwise. An object target returns the
        /// input itself without converting it. Options are completed before any path that passes
        /// them deeper.
        /// </summary>
        public static object DeserializeFragment(ITypeMap map, object input, int depth, object destination = null,
            MapDeserializationOptions options = null)
        {
            if (input == null)
            {
                if (map.Type.IsValueType)
                {
                    return Activator.CreateInstance(map.Type);
                }

                return null;
            }

            if (map.Type == typeof(object))
            {
                return input;
            }

            if (options == null)
            {
                options = new MapDeserializationOptions();
            }

            // When the caller's options object has no resolver, the default resolver is assigned
            // into that same object, so the change is still there after the call returns.
            if (options.TypeResolver == null)
            {
                options.TypeResolver = SerializationTypeResolver.Default;
            }

            // The derived-type check only applies to dictionaries and only when AllowDerivedTypes
            // is set. When it finds no usable type field, the same dictionary falls through to
            // plain population against the declared map.
            if (input is IDictionary dictionary
                && options.AllowDerivedTypes 
                && TryDerivedType(map, dictionary, depth, destination, options, out object forDerived))
            {
                return forDerived;
            }

            // IDictionary is tested before ICollection because IDictionary extends ICollection; in
            // the other order a dictionary would be filled like a list.
            if (input is IDictionary)
            {
                return PopulateFromDictionary(map, (IDictionary) input, depth, destination, options);
            }

            if (input is ICollection)
            {
                return PopulateFromCollection(map, (ICollection) input, depth, options, destination);
            }

            if (TryDeserializeCast(map, input, destination, options, out object directValue))
            {
                return directValue;
            }

            // Unconvertible input either raises an exception that carries both the expected type
            // and the offending input, or quietly becomes the type's default.
            if (options.ThrowOnUnknown)
            {
                throw new MapDeserializationException("Unable to deserialize the specified type [" + map.Type.Name + "] from the source object.")
                {
                    ExpectedType = map.Type,
                    SourceContent = input
                };
            }

            if (map.Type.IsValueType)
            {
                return Activator.CreateInstance(map.Type);
            }

            return null;
        }

        /// <summary>
        /// Used whenever a map's TypeField is null, empty or only whitespace. Changing it affects
        /// every map that has no type field of its own.
        /// </summary>
        public static string DefaultTypeField { get; set; } = "$type";

        /// <summary>
        /// For input such as {"$type": "Circle", ...}, the type-field value is parsed into a full
        /// name and looked up in map.ImplementedBy; on a match the whole dictionary populates the
        /// implementing map. A missing key, a non-string value or an unknown name returns false, so
        /// the caller goes on with the declared type. The type-field entry stays in the dictionary
        /// and is later handled by ParseKeyValue like any other key.
        /// </summary>
        private static bool TryDerivedType(ITypeMap map, IDictionary source, int depth, object destination, MapDeserializationOptions options, out object result)
        {
            result = null;

            var typeField = map.TypeField?.Trim();            
            if (string.IsNullOrEmpty(typeField))
            {
                typeField = DefaultTypeField;
            }

            if (!source.Contains(typeField))
            {
                return false;
            }

            var data = source[typeField];
            if (data == null || !(data is string name))
            {
                return false;
            }

            var fqn = SerializationName.ParseFullName(name);
            var implementer = map.ImplementedBy.Get(fqn);
            if (implementer == null)
            {
                return false;
            }

            result = PopulateFromDictionary(implementer, source, depth, destination, options);
            return true;
        }

        /// <summary>
        /// Three conversions are tried in order, and the first to succeed wins: parsing a string
        /// with the default type's casting manager, a dynamic cast to that type, and finally
        /// writing the value into the map's value property.
        /// </summary>
        private static bool TryDeserializeCast(ITypeMap map, object source, object destination, MapDeserializationOptions options, out object result)
        {
            var defaultMap = TypeMap.GetDefaultType(map);            
            var type = defaultMap.Type;

            // Cast string if possible
            var manager = defaultMap.TypeManagement?.Casting;
            if (manager.IsParsable)
            {
                var str = source as string;
                if (str != null && manager.TryParse(str, out result))
                {
                    return true;
                }
            }

            // Try normal cast
            if (DynamicCast.TryOpenCast(source, type, out result))
            {
                return true;
            }

            // Try setting the return property
            if (destination != null)
            {
                // A destination that is not an instance of the target type is discarded, so
                // TryValueProperty constructs a new object. A compatible one switches to the map
                // of its runtime type, so the value property of a derived class is used.
                if (!map.Type.IsAssignableFrom(destination.GetType()))
                {
                    destination = null;
                }
                else
                {
                    defaultMap = options.TypeResolver.GetTypeMap(destination.GetType()) ?? defaultMap;
                }
            }

            if (TryValueProperty(defaultMap, source, destination, out result))
            {
                return true;
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Increments depth before checking, so the outermost collection counts as depth 1. The
        /// exception is thrown only once depth exceeds MaximumDepth; with the default of 256, the
        /// 257th nested container fails.
        /// </summary>
        private static object PopulateFromCollection(ITypeMap map, ICollection source, int depth,
            MapDeserializationOptions options, object destination = null)
        {
            depth++;
            if (map.MaximumDepth < depth)
                throw ThrowMaximumDepth(map);

            if (source == null)
                return null;

            // InitCollection returns the object to hand back and, separately, the items object
            // that entries are added to, which can be a nested collection property. When that
            // target is an array held by a property, assign and parentObject identify where the
            // rebuilt array must be written.
            destination = InitCollection(map, destination, options, out var items, out var manager, out var assign, out var parentObject);

            // Null items means an array, which is built by PopulateArray below rather than filled
            // in place.
            if (items == null && !manager.IsArray)
                return destination;

            // The entry map comes first from the map's CollectionValue, then from the first
            // generic argument (List<int> gives int), and otherwise is the object map, which
            // returns each entry as it arrives.
            var entryMap = map.CollectionValue;
            if (entryMap == null)
            {
                if (manager.GenericArguments != null)
                {
                    entryMap = (options.TypeResolver.GetTypeMap(manager.GenericArguments[0]) ?? TypeMap.Setup(manager.GenericArguments[0], options.TypeResolver));
                }
                else
                {
                    entryMap = TypeMap.SetupObject();
                }
            }

            // A destination that implements ICollectionDeserialization takes each deserialized
            // entry itself, and the add and array paths are skipped.
            if (destination is ICollectionDeserialization custom)
            {                
                PopulateCollection(item => custom.AppendFromDeserialization(options, item), entryMap, source, depth, options);
                return destination;
            }

            // Faster methods
            {
                var mgmt = entryMap.TypeManagement.Collection;
                // Types with an add method are filled in place. Arrays are rebuilt entry by entry
                // and then stored either into the parent's property or returned as the
                // destination. Anything else cannot take a collection and raises an error.
                if (manager.ImplementsAdd)
                {
                    var add = manager.CollectionAdd;
                    PopulateCollection(items, add, entryMap, source, depth, options);
                }
                else if (manager.IsArray)
                {
                    // Starts from items, which is null for arrays.
                    items = PopulateArray(manager, entryMap, items, source, depth, options);

                    if (assign != null)
                    {
                        assign.SetMethod(parentObject, items);
                    }
                    else
                    {
                        destination = items;
                    }
                }
                else
                {
                    throw ThrowInvalidCollection(manager);
                }
            }
            return destination;            
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write "throw
        /// ThrowInvalidCollection(...)".
        /// </summary>
        public static Exception ThrowInvalidCollection(DynamicCollection manager)
        {
            return new MapDeserializationException($"Cannot deserialize type [{manager.TypeInfo}] from a collection");
        }

        /// <summary>
        /// Handler for List&lt;object&gt;, used by InitCollection when the target type is object.
        /// </summary>
        private static readonly DynamicCollection _defaultCollection = DynamicCollection.Get(typeof(List<object>));

        /// <summary>
        /// Each entry is deserialized at the already incremented depth with no destination, so
        /// every element is a new instance; addWith receives the target collection together with
        /// the entry.
        /// </summary>
        private static void PopulateCollection(object items, AddCollectionItemDelegate addWith, ITypeMap entryMap, ICollection input, int depth, MapDeserializationOptions options)
        {
            foreach (var oo in input)
            {
                var entry = DeserializeFragment(entryMap, oo, depth, null, options);
                addWith(items, entry);
            }
        }

        /// <summary>
        /// Same loop as the overload above, for custom collections that take each entry through a
        /// callback.
        /// </summary>
        private static void PopulateCollection(Action<object> addWith, ITypeMap entryMap, ICollection input, int depth, MapDeserializationOptions options)
        {
            foreach (var oo in input)
            {
                var entry = DeserializeFragment(entryMap, oo, depth, null, options);
                addWith(entry);
            }
        }

        /// <summary>
        /// AppendToArray's return value replaces items after every element, so the array that comes
        /// back is the one to keep, not the one passed in.
        /// </summary>
        private static object PopulateArray(DynamicCollection manager, ITypeMap entryMap, object items, ICollection input, int depth, MapDeserializationOptions options)
        {
            foreach (var el in input)
            {
                var entry = DeserializeFragment(entryMap, el, depth, null, options);
                items = manager.AppendToArray(items, entry);
            }

            return items;
        }

        /// <summary>
        /// InitDictionary yields the real target, possibly a nested dictionary property, together
        /// with its map. GetOverflow yields a handler for keys that match no property. Every input
        /// entry then goes through ParseKeyValue against that target.
        /// </summary>
        private static object PopulateFromDictionary(ITypeMap map, IDictionary input, int depth, object destination, MapDeserializationOptions options)
        {
            depth++;
            if (map.MaximumDepth < depth)
                throw ThrowMaximumDepth(map);

            ITypeMap valueMap;
            destination = InitDictionary(map, destination, options, out valueMap);
            var overflow = GetOverflow(valueMap, destination, options, out var valueType);

            foreach (DictionaryEntry el in input)
            {
                ParseKeyValue(valueMap, destination, overflow, valueType, el, depth, options);
            }

            return destination;
        }


        /// <summary>
        /// The key is converted with ToString and matched against serialized property names.
        /// Unmatched keys go to the overflow handler, deserialized against valueType when one is
        /// known, or are silently dropped when there is no handler.
        /// </summary>
        private static void ParseKeyValue(ITypeMap map, object destination, Action<string, object> overflow, ITypeMap valueType, DictionaryEntry input, int depth, MapDeserializationOptions options)
        {
            var key = input.Key.ToString();
            var mapping = map.Properties?.FindBySerializedName(key);

            if (mapping == null)
            {
                // Skip
                if (overflow == null)
                    return;

                object input1;
                if (valueType != null)
                {
                    input1 = DeserializeFragment(valueType, input.Value, depth, null, options);
                }
                else
                {
                    input1 = input.Value;
                }

                overflow(key, input1);
                return;
            }


            // Writable only when both the type map and the property grant Write; for example, a
            // map with full access and a read-only property is not writable.
            var isReadWrite = (map.Access & mapping.Access & DataAccessMode.Write) == DataAccessMode.Write;

            // The current value is read first so that nested objects and read-only collection
            // properties are filled in place rather than replaced.
            object existing = null;
            if (mapping.GetMethod != null)
            {
                existing = mapping.GetMethod(destination);
            }

            // We can ignore this property
            if (!isReadWrite && existing == null)
            {
                return;
            }

            // Populate
            existing = DeserializeFragment(mapping.ReturnValue, input.Value, depth, existing, options);

            // Setting runs even when deserialization filled the existing instance, so the property
            // always ends up holding the returned object.
            if (isReadWrite)
            {
                // Set the content
                mapping.SetMethod(destination, existing);
            }
        }

        /// <summary>
        /// Needs a value property with Write access. A value whose runtime type differs from the
        /// property type is converted first: a string is parsed when the type supports parsing (for
        /// example "42" becomes 42 for an int property), otherwise a dynamic cast is tried. The
        /// converted value is written into the destination, or into a new instance from
        /// DefaultConstructor when there is no destination.
        /// </summary>
        public static bool TryValueProperty(ITypeMap map, object value, object destination, out object result)
        {
            if (map.ValueProperty == null 
                || (map.ValueProperty.Access & DataAccessMode.Write) != DataAccessMode.Write)
            {
                result = null;
                return false;
            }

            var type = map.ValueProperty.ReturnValue.Type;
            if (value.GetType() != type)
            {
                var vmap = DynamicCast.Get(type);
                if (value is string sValue 
                    && vmap.IsParsable 
                    && vmap.TryParse(sValue, out result)
                    )
                {
                    // Can be cast / parsed
                    value = result;
                }
                else
                {
                    // Try casting
                    if (!DynamicCast.TryOpenCast(value, type, out value))
                    {
                        result = null;
                        return false;
                    }
                }
            }

            result = destination ?? map.DefaultConstructor();
            map.ValueProperty.SetMethod(result, value);
            return true;
        }

        /// <summary>
        /// Reuses a compatible destination, gives an empty List&lt;object&gt; for an object target,
        /// and otherwise constructs the map's default collection type.
        /// </summary>
        public static object BuildEmptyCollection(ITypeMap map, object destination, MapDeserializationOptions options)
        {
            if (destination != null && map.Type.IsAssignableFrom(destination.GetType()))
            {
                return destination;
            }

            if (map.Type == typeof(object))
            {
                return new List<object>(0);
            }

            return TypeMap.GetDefaultCollection(map).DefaultConstructor();
        }

        /// <summary>
        /// An object target always gets a fresh List&lt;object&gt; that serves as both the result
        /// and the items. Otherwise a compatible destination switches the map to its runtime type
        /// and an incompatible one is dropped. Array types return the destination, which may be
        /// null, with null items so the caller builds the array. Other types are constructed when
        /// needed and then resolved to their items through TryCollectionProperty.
        /// </summary>
        public static object InitCollection(ITypeMap map, object destination, MapDeserializationOptions options, out object items, out DynamicCollection manager, out IPropertyMap assign, out object parent)
        {
            if (map.Type == typeof(object))
            {
                items = new List<object>();
                manager = _defaultCollection;
                assign = null;
                parent = null;
                return items;
            }

            if (destination != null && map.Type.IsAssignableFrom(destination.GetType()))
            {
                map = options.TypeResolver.GetTypeMap(destination.GetType()) ?? TypeMap.Setup(destination.GetType(), options.TypeResolver);
            }
            else
            {
                destination = null;
            }

            map = TypeMap.GetDefaultCollection(map);
            manager = map.TypeManagement.Collection;
            if (manager.IsArray)
            {
                items = null;
                assign = null;
                parent = null;
                return destination;
            }

            if (destination == null)
            {
                destination = map.DefaultConstructor();
            }

            TryCollectionProperty(map, destination, out items, out manager, out assign, out parent);
            return destination;
        }

        /// <summary>
        /// Follows a chain of CollectionProperty links until a map has none; the object reached
        /// there is the items target. An existing child is reused and a missing one is constructed
        /// and assigned to the parent. An array-typed property stops the walk and reports the
        /// property and its parent, so the rebuilt array can be written back.
        /// </summary>
        private static void TryCollectionProperty(ITypeMap map, object destination, out object items, out DynamicCollection manager, out IPropertyMap assign, out object parent)
        {
            while (true)
            {
                if (map.CollectionProperty == null)
                {
                    items = destination;
                    manager = map.TypeManagement.Collection;
                    assign = null;
                    parent = null;
                    return;
                }

                var prop = map.CollectionProperty;
                {                    
                    map = TypeMap.GetDefaultCollection(prop.ReturnValue);
                    manager = DynamicCollection.Get(map.Type);
                    if (manager.IsArray)
                    {
                        items = null;
                        assign = prop;
                        parent = destination;
                        return;
                    }

                    object child;
                    if (prop.GetMethod != null)
                    {
                        child = prop.GetMethod(destination);
                        if (child != null)
                        {
                            destination = child;
                            continue;
                        }
                    }
                    
                    child = map.DefaultConstructor();
                    prop.SetMethod(destination, child);
                    destination = child;
                }
            }
        }

        /// <summary>
        /// Reuses a compatible destination, gives an empty Dictionary&lt;string, object&gt; for an
        /// object target, and otherwise constructs the map's default dictionary type.
        /// </summary>
        public static object BuildEmptyDictionary(ITypeMap map, object destination, MapDeserializationOptions options)
        {
            if (destination != null && map.Type.IsAssignableFrom(destination.GetType()))
            {
                return destination;
            }

            if (map.Type == typeof(object))
            {
                return new Dictionary<string, object>(0);
            }


            return TypeMap.GetDefaultDictionary(map).DefaultConstructor();
        }
                
        /// <summary>
        /// Map used for untyped Dictionary&lt;string, object&gt; targets.
        /// </summary>
        private static readonly ITypeMap _defaultDictionary = TypeMap.SetupDictionary();
        
        public static object InitDictionary(ITypeMap map, object destination, MapDeserializationOptions options, out ITypeMap destinationMap)
        {
            // These targets always get a new dictionary that uses options.Comparison, and any
            // destination passed in is ignored.
            if (map.Type == typeof(object)
             || map.Type == typeof(Dictionary<string, object>))
            {
                destination = new Dictionary<string, object>(options.Comparison);
                destinationMap = _defaultDictionary;
                return destination;
            }

            // A destination is reused when its type is the map's type or derived from it;
            // otherwise it is dropped and replaced by a new instance.
            if (destination != null && map.Type.IsAssignableFrom(destination.GetType()))
            {
                map = options.TypeResolver.GetTypeMap(destination.GetType()) ?? TypeMap.Setup(destination.GetType(), options.TypeResolver);
            }
            else
            {
                destination = null;
            }

            if (destination == null)
            {
                // With no usable destination, the map is swapped for its default dictionary type
                // before constructing, so the map used from here on matches the constructed
                // object.
                map = TypeMap.GetDefaultDictionary(map);

                destination = map.DefaultConstructor();
            }

            return TryDictionaryProperty(map, destination, options, out destinationMap);
        }

        /// <summary>
        /// Walks DictionaryProperty links down to the object that actually receives keys. An
        /// existing child keeps the property's declared map when its runtime type is exactly that
        /// type; otherwise the map of its runtime type is resolved. A missing child is constructed
        /// from the default dictionary type and assigned. Dependencies are loaded into the final
        /// target before it is returned.
        /// </summary>
        private static object TryDictionaryProperty(ITypeMap map, object destination, MapDeserializationOptions options, out ITypeMap destinationMap)
        {            
            while (true)
            {
                if (map.DictionaryProperty == null)
                {
                    destinationMap = map;
                    LoadDependencies(map, options, destination);
                    return destination;
                }

                var prop = map.DictionaryProperty;
                object child;
                if (prop.GetMethod != null)
                {
                    child = prop.GetMethod(destination);
                    if (child != null)
                    {
                        destination = child;
                        if (destination.GetType() == prop.ReturnValue.Type)
                        {
                            map = prop.ReturnValue;
                            continue;
                        }
                        map = options.TypeResolver.GetTypeMap(destination.GetType()) ?? TypeMap.Setup(destination.GetType(), options.TypeResolver);
                        continue;
                    }
                }

                map = TypeMap.GetDefaultDictionary(prop.ReturnValue);
                child = map.DefaultConstructor();
                prop.SetMethod(destination, child);
                destination = child;
            }
        }

        /// <summary>
        /// Does nothing when the options carry no dependency context or the map declares no
        /// dependencies.
        /// </summary>
        public static void LoadDependencies(ITypeMap map, MapDeserializationOptions options, object destination)
        {
            if (options.Dependencies == null 
                || map.Dependencies == null 
                || map.Dependencies.Count == 0)
            {
                return;
            }

            LoadDependencies(map.Dependencies, options.Dependencies, destination);
        }

        /// <summary>
        /// Only dependencies with a setter are considered, and a value is written only when
        /// TryGetValue succeeds; otherwise the member keeps its current value.
        /// </summary>
        public static void LoadDependencies(IEnumerable<IDependencyMap> mappings, IDependencyLoadContext context, object destination)
        {
            foreach (var map in mappings)
            {
                if (map.SetMethod != null)
                {
                    if (map.TryGetValue(context, out var value, true))
                    {
                        map.SetMethod(destination, value);
                    }
                }
            }
        }

        /// <summary>
        /// A destination implementing IDictionaryDeserialization takes unmatched keys first, with
        /// values passed on undeserialized. Dictionary types add them through DictionaryAdd, and
        /// their values are deserialized only when the value type is not object
        /// (Dictionary&lt;string, int&gt; gives int values). Any other type returns null, which
        /// makes ParseKeyValue drop unknown keys.
        /// </summary>
        public static Action<string, object> GetOverflow(ITypeMap map, object destination,
            MapDeserializationOptions options, out ITypeMap valueType)
        {
            valueType = null;

            if (destination is IDictionaryDeserialization custom)
                return (key, item) => custom.AppendFromDeserialization(options, key, item);

            var mgmt = map.TypeManagement.Collection;
            if (mgmt.IsDictionary)
            {
                // Read value type if available
                if (mgmt.GenericArguments[1] != typeof(object))
                {
                    valueType = map.CollectionValue ??
                                (options.TypeResolver.GetTypeMap(mgmt.GenericArguments[1]) ?? TypeMap.Setup(mgmt.GenericArguments[1], options.TypeResolver)); 
                }

                return (key, value) => mgmt.DictionaryAdd(destination, key, value);
            }

            return null;
        }


        /// <summary>
        /// Returns the exception for the caller to throw.
        /// </summary>
        public static Exception ThrowMaximumDepth(ITypeMap map)
        {
            return new MapDeserializationException($"Exceeded maximum document depth of {map.MaximumDepth} for the type [{map.Type}]");
        }

        /// <summary>
        /// Returns the exception for the caller to throw.
        /// </summary>
        public static Exception ThrowMaximumSize(ITypeMap map)
        {
            return new MapDeserializationException($"Exceeded maximum size of {map.MaximumSize} for the type [{map.Type}]");
        }
    }
}
