/*
 * Turns JSON read through an IJsonInput into objects described by type maps, optionally filling an
 * existing destination object in place. The public entry points resolve a type map, then
 * DeserializeFragment looks at the next non-whitespace character and hands off to string, numeric,
 * boolean, object or array handling, recursing for nested values with a depth counter checked
 * against the map's maximum depth. Objects are filled key by key; when derived types are allowed
 * and the map lists implementations, pairs are buffered until a type field names the concrete map.
 * Keys with no matching property go to an overflow callback when one exists, otherwise their
 * values are parsed and discarded.
 */
using System;
using Foundation.Reflection;

namespace Foundation.Serialization.Json
{
    public static class JsonDeserializer
    {
        /// <summary>
        /// For a value type T, the boxed default value is passed as the destination; for a
        /// reference type it is null.
        /// </summary>
        public static T Deserialize<T>(string input, JsonDeserializationOptions options = null)
        {
            var stream = new JsonString(input);
            return (T)Deserialize(typeof(T), stream, default(T), options);
        }

        public static T Deserialize<T>(System.IO.Stream input, JsonDeserializationOptions options = null)
        {
            var stream = new JsonStream(input);
            return (T)Deserialize(typeof(T), stream, default(T), options);
        }

        public static T Deserialize<T>(IJsonInput input, JsonDeserializationOptions options = null)
        {
            return (T)Deserialize(typeof(T), input, default(T), options);
        }

        /// <summary>
        /// The given destination is filled in place where its runtime type fits the map; otherwise
        /// a new value is built.
        /// </summary>
        public static T Deserialize<T>(IJsonInput input, T destination, JsonDeserializationOptions options = null)
        {
            return (T)Deserialize(typeof(T), input, destination, options);
        }

        public static object Deserialize(Type asType, IJsonInput input, object destination = null, JsonDeserializationOptions options = null)
        {
            // The resolver from the options wins; if it has no map for the type, TypeMap.Setup
            // builds one with that same resolver.
            var source = options?.TypeResolver ?? SerializationTypeResolver.Default;
            var type   = source.GetTypeMap(asType) ?? TypeMap.Setup(asType, source);
            return Deserialize(type, input, destination, options);
        }

        public static object Deserialize(ITypeMap map, IJsonInput input, object destination = null, JsonDeserializationOptions options = null)
        {
            var value = DeserializeFragment(map, input, 0, destination, options);
            // Anything other than whitespace after the value is an error, so an input such as "1
            // 2" fails at the 2.
            if (input.MoveOverWhitespace().HasValue) {
                throw JsonParser.ThrowUnexpectedCharacter(input);
            }
            return value;
        }

        public static object DeserializeFragment(ITypeMap map, IJsonInput input, int depth, object destination = null, JsonDeserializationOptions options = null)
        {
            // A missing resolver is written into the caller's options object, which is then shared
            // by every nested call.
            if (options == null) {
                options = new JsonDeserializationOptions();
            }
            if (options.TypeResolver == null) {
                options.TypeResolver = SerializationTypeResolver.Default;
            }
            var next = input.MoveOverWhitespace();
            // A null character means the input is exhausted, so empty or all-whitespace input
            // yields null rather than an error.
            if (null == next) {
                return null;
            }
            // Single quotes are accepted as string delimiters. A value starting with '+' or '.',
            // such as ".5", falls to the default branch and throws.
            switch (next.Value) {
                case '"':
                case '\'':
                    return CastFromString(map, input, destination, options);
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    return CastFromNumeric(map, input, false, destination, options);
                case '-':
                    // The leading minus is reported to ParseNumeric through the isNegative flag.
                    return CastFromNumeric(map, input, true, destination, options);
                case '{':
                    return PopulateFromDictionary(map, input, depth, destination, options);
                case '[':
                    return PopulateFromArray(map, input, depth, destination, options);
                case 'f':
                    JsonParser.ParseFalse(input);
                    return CastFromBoolean(map, false, destination, options);
                case 't':
                    JsonParser.ParseTrue(input);
                    return CastFromBoolean(map, true, destination, options);
                case 'n':
                    JsonParser.ParseNull(input);
                    return null;
                case '/':
                    JsonParser.ParseComment(input);
                    // After a comment is skipped, the same fragment is read again with unchanged
                    // depth and destination.
                    return DeserializeFragment(map, input, depth, destination, options);
                default:
                    throw JsonParser.ThrowUnexpectedCharacter(input);
            }
        }

        /// <summary>
        /// Tries each conversion in turn: the type's own Casting parser, then DynamicCast to the
        /// default type, then MapDeserializer.TryValueProperty. If none succeeds, it throws an
        /// exception carrying the expected type and the raw string.
        /// </summary>
        private static object CastFromString(ITypeMap                 map,
                                             IJsonInput               input,
                                             object                   destination,
                                             JsonDeserializationOptions options)
        {
            var str = JsonParser.ParseString(input);
            var def = TypeMap.GetDefaultType(map);
            var ret = def.Type;
            var mgr = def.TypeManagement?.Casting;
            if (null != mgr && mgr.IsParsable && mgr.TryParse(str, out var value)) {
                return value;
            }
            if (DynamicCast.TryOpenCast(str, ret, out value)) {
                return value;
            }
            // A destination is kept only if the map's type accepts its runtime type; its own map
            // then replaces the default one. For example, a map for an interface with a
            // destination of an implementing class uses the class's map, while a destination of an
            // unrelated type is dropped to null.
            if (null != destination) {
                if (map.Type.IsAssignableFrom(destination.GetType())) {
                    def = options.TypeResolver.GetTypeMap(destination.GetType()) ?? def;
                } else {
                    destination = null;
                }
            }
            if (MapDeserializer.TryValueProperty(def, str, destination, out value)) {
                return value;
            }
            var exception = new MapDeserializationException($"Unable to parse the specified type [{ret}] from the string [{str}].");
            exception.ExpectedType  = ret;
            exception.SourceContent = str;
            throw exception;
        }

        /// <summary>
        /// Follows the same order as CastFromString, except that the type's Casting parser is not
        /// consulted.
        /// </summary>
        private static object CastFromNumeric( ITypeMap                map,
                                               IJsonInput              input,
                                               bool                    isNegative,
                                               object                  destination,
                                               JsonDeserializationOptions options)
        {
            var num = JsonParser.ParseNumeric(input, isNegative);
            var def = TypeMap.GetDefaultType(map);
            var ret = def.Type;
            var mgr = def.TypeManagement?.Casting;
            if (DynamicCast.TryOpenCast(num, ret, out var value)) {
                return value;
            }
            if (null != destination) {
                if (map.Type.IsAssignableFrom(destination.GetType())) {
                    def = options.TypeResolver.GetTypeMap(destination.GetType()) ?? def;
                } else {
                    destination = null;
                }
            }
            if (MapDeserializer.TryValueProperty(def, num, destination, out value)) {
                return value;
            }
            var exception = new MapDeserializationException($"Unable to cast the specified type [{ret}] from the numeric value [{num}].");
            exception.ExpectedType  = ret;
            exception.SourceContent = num;
            throw exception;
        }

        private static object CastFromBoolean(ITypeMap                   map,
                                              bool                       value,
                                              object                     destination,
                                              JsonDeserializationOptions options)
        {
            var def = TypeMap.GetDefaultType(map);
            var ret = def.Type;
            // A target of bool or object takes the boxed boolean directly, with no casting.
            if (ret == typeof(bool) || ret == typeof(object)) {
                return value;
            }
            var mgr = def.TypeManagement?.Casting;
            if (DynamicCast.TryOpenCast(value, ret, out var parsed)) {
                return parsed;
            }
            if (null != destination) {
                if (map.Type.IsAssignableFrom(destination.GetType())) {
                    def = options.TypeResolver.GetTypeMap(destination.GetType()) ?? def;
                } else {
                    destination = null;
                }
            }
            if (MapDeserializer.TryValueProperty(def, value, destination, out parsed)) {
                return parsed;
            }
            var exception = new MapDeserializationException($"Unable to cast the specified type [{ret}] from the boolean value [{value}].");
            exception.ExpectedType  = ret;
            exception.SourceContent = value;
            throw exception;
        }

        /// <summary>
        /// Depth is raised before the check, so a top-level array is at depth 1. With MaximumDepth
        /// 1, an array nested inside it reaches 2 and throws.
        /// </summary>
        private static object PopulateFromArray( ITypeMap                map,
                                                 IJsonInput              input,
                                                 int                     depth,
                                                 object                  destination,
                                                 JsonDeserializationOptions options)
        {
            depth++;
            if (map.MaximumDepth < depth) {
                throw MapDeserializer.ThrowMaximumDepth(map);
            }
            // Steps past '[' and any whitespace, then past any comments, leaving the first element
            // or ']' as the current character.
            input.MoveNextOverWhitespace();
            var next = JsonParser.CheckForComment(input);
            if (null == next) {
                throw JsonParser.ThrowEndOfMessage(input, ']');
            }
            if (']' == next.Value) {
                input.MoveNext();
                // An empty array never calls InitCollection; MapDeserializer builds the empty
                // result from the map and destination.
                return MapDeserializer.BuildEmptyCollection(map, destination, options);
            }
            // InitCollection supplies the item holder, the collection manager, and, for arrays,
            // the property and target through which a rebuilt array is written back.
            destination = MapDeserializer.InitCollection(map,                                  destination,  options, out var items,
                                                         out var manager, out var property, out var target);
            // No item holder means there is nothing to fill, except for an array, which is built by
            // PopulateArray below; otherwise the destination is returned without reading the items.
            if (null == items && !manager.IsArray) {
                return destination;
            }
            // The element map comes from the map's CollectionValue, else from the first generic
            // argument (for List<int>, the map of int), else an object map.
            var entryMap = map.CollectionValue;
            if (null == entryMap) {
                if (null != manager.GenericArguments) {
                    entryMap = options.TypeResolver.GetTypeMap(manager.GenericArguments[0]) ?? TypeMap.Setup(manager.GenericArguments[0], options.TypeResolver);
                } else {
                    entryMap = TypeMap.SetupObject();
                }
            }
            // The fill strategies are tried in order: the destination's own
            // ICollectionDeserialization hook, then an Add method, then array append. Anything
            // else throws.
            if (destination is ICollectionDeserialization collection) {
                PopulateCollection(item => collection.AppendFromDeserialization(options, item),   entryMap, input, depth, options);
            }
            else if (manager.ImplementsAdd) {
                var addWith = manager.CollectionAdd;
                PopulateCollection(items,  addWith, entryMap, input, depth, options);
            }
            else if (manager.IsArray) {
                items = PopulateArray(manager, entryMap, items, input, depth, options);
                property?.SetMethod(target,    items);
            }
            else {
                throw ThrowInvalidCollection(manager);
            }
            // The loop has stopped because no comma followed the last element, so the current
            // character must be ']'; "[1 2]" fails here.
            next = input.Current;
            if (']' != next) {
                throw JsonParser.ThrowUnexpectedCharacter(input, ']');
            }
            input.MoveNext();
            // The result is the holder from InitCollection, or the rebuilt array, rather than the
            // destination value.
            return items;
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so call sites write throw themselves.
        /// </summary>
        public static Exception ThrowInvalidCollection(DynamicCollection manager)
        {
            return new MapDeserializationException($"Cannot deserialize type [{manager.TypeInfo}] from a JSON array");
        }

        private static void PopulateCollection( object                  items,
                                                AddCollectionItemDelegate addWith,
                                                ITypeMap                    entryMap,
                                                IJsonInput                  input,
                                                int                         depth,
                                                JsonDeserializationOptions  options)
        {
            // A do-while is sound here because the empty-array case was handled earlier, so at
            // least one element exists. Each element gets a null destination and is always built
            // new.
            do {
                var item = DeserializeFragment(entryMap, input, depth, null,
                                               options);
                addWith(items, item);
            } while (JsonParser.JumpThroughCommas(input));
        }

        private static void PopulateCollection( Action<object>              addWith,
                                                ITypeMap                    entryMap,
                                                IJsonInput                  input,
                                                int                         depth,
                                                JsonDeserializationOptions  options)
        {
            do {
                var item = DeserializeFragment(entryMap, input, depth, null,
                                               options);
                addWith(item);
            } while (JsonParser.JumpThroughCommas(input));
        }

        /// <summary>
        /// AppendToArray's result replaces items on each element, so the holder returned may be a
        /// different instance from the one passed in.
        /// </summary>
        private static object PopulateArray( DynamicCollection           manager,
                                             ITypeMap                    entryMap,
                                             object                      items,
                                             IJsonInput                  input,
                                             int                         depth,
                                             JsonDeserializationOptions  options)
        {
            do {
                var item = DeserializeFragment(entryMap, input, depth, null, options);
                items = manager.AppendToArray(items, item);
            } while (JsonParser.JumpThroughCommas(input));
            return items;
        }

        private static object PopulateFromDictionary( ITypeMap                map,
                                                      IJsonInput              input,
                                                      int                     depth,
                                                      object                  destination,
                                                      JsonDeserializationOptions options)
        {
            // Depth is counted the same way as for arrays.
            depth++;
            if (map.MaximumDepth < depth) {
                throw MapDeserializer.ThrowMaximumDepth(map);
            }
            // Steps past '{' and any whitespace.
            var next = input.MoveNextOverWhitespace();
            if (null == next) {
                throw JsonParser.ThrowEndOfMessage(input, '}');
            }
            if ('}' == next.Value) {
                input.MoveNext();
                return MapDeserializer.BuildEmptyDictionary(map, destination, options);
            }
            // Derived-type handling applies only when the options allow it and the map lists at
            // least one implementing map; otherwise pairs are parsed straight into the map.
            if (!options.AllowDerivedTypes || map.ImplementedBy.Count == 0) {
                destination = ParseDictionary(map, destination, input, depth,
                                              options);
            } else {
                destination = PopulateDeclaredMap(map, destination, input, depth,
                                                  options);
            }
            // As with arrays, the pair loop stops at a non-comma, which must be '}'.
            next = input.Current;
            if ('}' != next) {
                throw JsonParser.ThrowUnexpectedCharacter(input, '}');
            }
            input.MoveNext();
            return destination;
        }

        /// <summary>
        /// InitDictionary may swap in a new destination and the map to fill it with. GetOverflow
        /// supplies the callback for unmatched keys and the map for their values.
        /// </summary>
        private static object ParseDictionary( ITypeMap map, object destination, IJsonInput   input, int depth,
                                               JsonDeserializationOptions options)
        {
            destination = MapDeserializer.InitDictionary( map, destination,  options,
                                                          out var destinationMap);
            var overflow    = MapDeserializer.GetOverflow(destinationMap, destination, options, out var valueType);
            ParsePairs(destinationMap, destination, overflow, valueType, input, depth, options);
            return destination;
        }

        private static void ParsePairs( ITypeMap   map,  object destination, Action<string, object> overflow, ITypeMap valueType,
                                        IJsonInput input, int    depth,  JsonDeserializationOptions options)
        {
            // The map's key comparison is passed on to the raw fragment parser used for unmatched
            // or discarded values.
            var parseOptions = new JsonParseOptions() { Comparison = map.Comparison };
            do {
                ParseKeyValue(map, destination, overflow, valueType, input, depth, options, parseOptions);
            } while (JsonParser.JumpThroughCommas(input));
        }

        /// <summary>
        /// Reads one key, the colon and the value, leaving the input at whatever follows the value
        /// for the caller's comma check.
        /// </summary>
        private static void ParseKeyValue( ITypeMap   map,         object                        destination, Action<string, object> overflow, ITypeMap valueType,
                                           IJsonInput input, int     depth, JsonDeserializationOptions options, JsonParseOptions parseOptions)
        {
            var next = JsonParser.CheckForComment(input);
            // Keys must be quoted with double or single quotes; bare keys are rejected.
            if ('"' != next && '\'' != next) {
                throw JsonParser.ThrowUnexpectedCharacter(input, '"');
            }
            var key = JsonParser.ParseString(input);
            next = input.MoveOverWhitespace();
            if (null == next) {
                throw JsonParser.ThrowEndOfMessage(input, ':');
            }
            if (':' != next) {
                throw JsonParser.ThrowUnexpectedCharacter(input, ':');
            }
            input.MoveNextOverWhitespace();
            next = JsonParser.CheckForComment(input);
            if (null == next) {
                throw JsonParser.ThrowEndOfMessage(input, '}');
            }
            // A comma right after the colon means the value is empty; the key is skipped entirely,
            // so {"a":,"b":1} sets only b.
            if (',' == next) {
                return;
            }
            var prop = map.Properties?.FindBySerializedName(key);
            if (null == prop) {
                // Without an overflow callback, the value of an unknown key is parsed only to
                // advance the input.
                if (null == overflow) {
                    JsonParser.ParseFragment(input, depth, parseOptions);
                    return;
                }
                object value;
                // With a value map, overflow values are deserialized to that type; otherwise they
                // are passed on as raw parsed fragments.
                if (null != valueType) {
                    value = DeserializeFragment(valueType,  input, depth, null, options);
                } else {
                    value = JsonParser.ParseFragment(input, depth, parseOptions);
                }
                overflow(key, value);
                return;
            }
            // Set is true only when the flag with value 2 is present in both the map's and the
            // property's Access; only then is SetMethod called below.
            var set = 0 != ((int)map.Access & (int)prop.Access & 2);
            object val = null;
            if (null != prop.GetMethod) {
                val = prop.GetMethod(destination);
            }
            // A property that cannot be set is filled only through its existing value; with no
            // value there is nothing to fill and the value is parsed and discarded.
            if (!set && null == val) {
                JsonParser.ParseFragment(input, depth, parseOptions);
                return;
            }
            // The current value is passed as the destination, so an existing nested object or
            // collection is filled in place rather than replaced.
            val = DeserializeFragment(prop.ReturnValue, input, depth, val, options);
            // Skips a comment between the value and the following comma or closing brace.
            JsonParser.CheckForComment(input);
            if (set) {
                prop.SetMethod(destination, val);
            }
        }

        /// <summary>
        /// Buffers pairs until the type field appears with a string value, picks the implementing
        /// map it names (falling back to this map), applies the buffered pairs to it, and reads the
        /// rest of the object from the input. For {"a":1,"&lt;type field&gt;":"Ns.Derived","b":2},
        /// the first two pairs are buffered and b is parsed directly for the derived map.
        /// </summary>
        private static object PopulateDeclaredMap( ITypeMap   map,         object                        destination,
                                                   IJsonInput input, int     depth, JsonDeserializationOptions options)
        {
            // A blank or missing type field name falls back to MapDeserializer.DefaultTypeField.
            var typeField = map.TypeField?.Trim();
            if (string.IsNullOrEmpty(typeField)) {
                typeField = MapDeserializer.DefaultTypeField;
            }
            // The limits are copied from the map; the JsonParseOptions setters reject zero or
            // less, so a map limit of zero throws here.
            var parseOptions = new JsonParseOptions()
                               {
                                   MaximumDepth = map.MaximumDepth, MaximumSize = map.MaximumSize, Comparison = map.Comparison
                               };
            var pairs = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>>();
            foreach (var pair in JsonParser.EnumeratePairs(input, depth, parseOptions)) {
                pairs.Add(pair);
                // The key match ignores case, and a type field whose value is not a string is kept
                // as an ordinary buffered pair.
                if (string.Equals(pair.Key, typeField, StringComparison.OrdinalIgnoreCase)) {
                    if (pair.Value is string name) {
                        var serialization = SerializationName.ParseFullName(name);
                        var declared      = map.ImplementedBy.Get(serialization) ?? map;
                        // Returning here stops the enumeration at the type field, so the pairs
                        // after it are read from the input by the overload that takes it.
                        return PopulateMap(declared, destination, pairs, input, depth, options);
                    }
                }
            }
            // No usable type field was found, so every pair was buffered and is applied to the
            // declared map.
            return PopulateMap(map,                destination,  pairs,  depth,  options, out _, out _, out _);
        }

        /// <summary>
        /// Applies already-parsed pairs to a new or existing destination. It hands back the
        /// destination map, overflow callback and value map so that parsing can continue with the
        /// same settings.
        /// </summary>
        private static object PopulateMap( ITypeMap map,  object destination, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> parsed,
                                           int      depth,
                                           JsonDeserializationOptions options, out Action<string, object> overflow, out ITypeMap destinationMap, out ITypeMap valueType)
        {
            destination = MapDeserializer.InitDictionary(map, destination, options, out destinationMap);
            overflow    = MapDeserializer.GetOverflow(destinationMap, destination, options, out     valueType);
            foreach (var entry in parsed) {
                PopulateMapEntry(destinationMap, entry, destination, depth, options, overflow, valueType);
            }
            return destination;
        }

        /// <summary>
        /// Mirrors ParseKeyValue for values that are already parsed, converting them through
        /// MapDeserializer instead of reading JSON. Unknown keys with no overflow callback are
        /// dropped.
        /// </summary>
        private static void PopulateMapEntry(ITypeMap map,  System.Collections.Generic.KeyValuePair<string, object> entry,  object  destination, int depth,
                                             JsonDeserializationOptions   options,
                                             Action<string, object>      overflow, ITypeMap            valueType)
        {
            var prop = map.Properties?.FindBySerializedName(entry.Key);
            if (null == prop) {
                if (null == overflow) {
                    return;
                }
                object value;
                if (null != valueType) {
                    value = DeserializeMapFragment(valueType,  entry.Value, depth, null, options);
                } else {
                    value = entry.Value;
                }
                overflow(entry.Key, value);
                return;
            }
            var set = 0 != ((int)map.Access & (int)prop.Access & 2);
            object val = null;
            if (null != prop.GetMethod) {
                val = prop.GetMethod(destination);
            }
            if (!set && null == val) {
                return;
            }
            val = DeserializeMapFragment(prop.ReturnValue, entry.Value, depth, val, options);
            if (set) {
                prop.SetMethod(destination, val);
            }
        }

        /// <summary>
        /// Callers pass their JsonDeserializationOptions here, so that type converts to
        /// MapDeserializationOptions.
        /// </summary>
        private static object DeserializeMapFragment(ITypeMap map, object value, int depth, object destination, MapDeserializationOptions options)
        {
            return MapDeserializer.DeserializeFragment(map, value, depth, destination, options);
        }

        private static object PopulateMap( ITypeMap map,  object destination, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> parsed,
                                           IJsonInput  input, int depth, JsonDeserializationOptions options)
        {
            destination = PopulateMap(map, destination, parsed, depth, options, out var overflow, out var destinationMap,
                                      out     var valueType);
            // If no comma follows the type field's value, the object is complete and the caller
            // checks for '}'.
            if (!JsonParser.JumpThroughCommas(input)) {
                return destination;
            }
            // The remaining pairs go straight into the chosen map, or the declared map if
            // InitDictionary gave none, with the same overflow handling.
            ParsePairs(destinationMap ?? map, destination, overflow, valueType, input, depth, options);
            return destination;
        }
    }
}
