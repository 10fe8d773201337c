using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using Enterprise.Reflection;

namespace Enterprise.Serialization
{
    /// <summary>
    /// This provides a mechanism for serializing objects that includes type information.
    /// </summary>
    public class JsonTypeSerializer
    {
        /// <summary>
        /// The property name for encoding the type of the instance.
        /// </summary>
        public const string TypeField = "$type";
        /// <summary>
        /// The property name for encoding the values within an array.
        /// </summary>
        public const string ItemsField = "$values";

        /// <summary>
        /// Initializes a serializer that will output the specified type.
        /// </summary>
        /// <param name="asType">The type to encode as</param>
        public JsonTypeSerializer(Type asType)
        {
            // The map is built from the declared type passed in. Every primitive check, data
            // contract decision and type field below reads this map, not the runtime type of the
            // graph.
            Instructions = SerializationMap.Generate(asType);
        }

        /// <summary>
        /// Initializes a serializer that with the specified predefined map.
        /// </summary>
        /// <param name="instructions">The map to use for encoding.</param>
        public JsonTypeSerializer(SerializationMap instructions)
        {
            // The map is used as given, so callers can reuse one map across many instances without
            // building it again.
            Instructions = instructions;
        }

        /// <summary>
        /// Gets the map used to define the mapping between the types.
        /// </summary>
        public SerializationMap Instructions { get; protected set; }

        /// <summary>
        /// Serializes the specified graph into the target JSON string.
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="options">The customized parameters for serialization.</param>
        /// <returns>The JSON formatted text.</returns>
        public virtual string Serialize(object graph, JsonSerializationOptions options = null)
        {
            StringBuilder buffer = new StringBuilder();
            // Output is built in a buffer first, so an exception while serializing leaves no
            // partial text behind.
            Serialize(graph, buffer, options);
            return buffer.ToString();
        }

        /// <summary>
        /// Serialzes the specified graph to the target <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="writer">The target to write JSON formatted text to.</param>
        /// <param name="options">The customized parameters for serialization.</param>
        public virtual void Serialize(object graph, TextWriter writer, JsonSerializationOptions options = null)
        {
            if (writer == null)
                throw new ArgumentNullException("A text writer must be provided to output the serialized result.");

            // The whole object goes into a buffer and is written in one call. A failure partway
            // through therefore writes nothing to the writer.
            StringBuilder buffer = new StringBuilder();
            Serialize(graph, buffer, options);
            writer.Write(buffer.ToString());
        }

        /// <summary>
        /// Serializes the specified graph to a string builder.
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="output">The resulting output string.</param>
        /// <param name="options">The customized parameters for serialization.</param>
        public virtual void Serialize(object graph, StringBuilder output, JsonSerializationOptions options = null)
        {
            if (output == null)
                throw new ArgumentNullException("A string builder must be provided to output the serialized result.");

            // This is pass one: it builds an intermediate tree of dictionaries, collections and
            // primitive values. A null graph gives null and appends nothing, not the text "null".
            object outputObject = SerializeObject(graph, options);
            if (outputObject == null)
                return;

            // This is pass two: it walks the intermediate tree and turns it into JSON text.
            SerializePackage(outputObject, output);
        }

        /// <summary>
        /// Serializes the specified package structure to the output string builder.
        /// </summary>
        /// <param name="graph">The initial object to append to.</param>
        /// <param name="output">The string to append.</param>
        protected virtual void SerializePackage(object graph, StringBuilder output)
        {
            // The dictionary test must come before the ICollection test. A Dictionary is also an
            // ICollection and would otherwise be written as an array of key/value pairs.
            Dictionary<string, object> complex = graph as Dictionary<string, object>;
            if (complex != null)
            {
                SerializeComplex(complex, output);
                return;
            }

            ICollection array = graph as ICollection;
            if (array != null)
            {
                SerializeArray(array, output);
                return;
            }

            // Anything that is neither a string-keyed dictionary nor a collection ends here as a
            // leaf value, including null.
            SerializePrimitive(graph, output);
        }

        /// <summary>
        /// Serializes a complex object, where the properties are key-value pairs with known string keys.
        /// </summary>
        /// <param name="complex">The object to serialize as a complex object.</param>
        /// <param name="output">The string to append.</param>
        private void SerializeComplex(Dictionary<string, object> complex, StringBuilder output)
        {
            output.Append('{'); //Start Complex

            // A comma goes before every entry except the first, so an empty dictionary is written
            // as {}.
            bool requiresComma = false;
            foreach (KeyValuePair<string, object> pair in complex)
            {
                if (requiresComma)
                    output.Append(',');
                else
                    requiresComma = true;

                SerializeString(pair.Key, output);
                output.Append(':');
                SerializePackage(pair.Value, output);
            }

            output.Append('}'); //End Complex
        }

        /// <summary>
        /// Serializes an array, where the properties are an ordered array of values without known keys.
        /// </summary>
        /// <param name="array">The object to append</param>
        /// <param name="output">The string to append.</param>
        private void SerializeArray(ICollection array, StringBuilder output)
        {
            output.Append('['); //Start Array

            int index = 0;
            foreach (object value in array)
            {
                // An empty collection is written as [].
                if (index > 0)
                    output.Append(',');

                SerializePackage(value, output);
                index++;
            }

            output.Append(']'); //End Array
        }

        /// <summary>
        /// Serializes a value as primative data. 
        /// </summary>
        /// <param name="value">The data to append</param>
        /// <param name="output">The string to append.</param>
        private void SerializePrimitive(object value, StringBuilder output)
        {
            if (value == null)
            {
                output.Append("null");
                return;
            }

            // Boolean.ToString gives "True" or "False". Lowering it gives the JSON literals true
            // and false.
            if (value is Boolean)
            {
                output.Append(value.ToString().ToLower());
                return;
            }

            // Only integer types and Decimal are written unquoted. Single and Double fall through
            // to the quoted string branch. That branch also takes the numbers that
            // TrySerializePrimitive has already turned into strings.
            if (IsNumeric(value))
            {
                // This uses JsonParser.NumericCulture with no format.
                output.Append(((IFormattable)value).ToString(null, JsonParser.NumericCulture));
                return;
            }

            // Every other value, such as an enum, DateTime, Guid or a pre-formatted number string,
            // is written through ToString as a quoted, escaped JSON string.
            SerializeString(value.ToString(), output);
        }

        /// <summary>
        /// Determines wheter or not the specified value can be serialized as a numeric element.
        /// </summary>
        /// <param name="value">The source value to evaluate.</param>
        /// <returns><c>true</c> if the specified value is numeric, otherwise <c>false</c>.</returns>
        private bool IsNumeric(object value)
        {
            return value is Int32 || value is Int64 || value is Decimal ||
                   value is Int16 || value is Byte || value is SByte || value is UInt32 || value is UInt16 || value is UInt64;
        }

        /// <summary>
        /// Serizlies a string value, where escape sequences are encoded into the string value.
        /// </summary>
        /// <param name="value">The string to serialize.</param>
        /// <param name="output">The string to append.</param>
        private void SerializeString(string value, StringBuilder output)
        {
            output.Append('"');
            // JsonObject.Encoding escapes quotes and control characters, so the value cannot end
            // the string early.
            output.Append(JsonObject.Encoding.Encode(value));
            output.Append('"');
        }

        //------------------------------
        //   SERIALIZATION ARCHITECTURE
        //------------------------------

        /// <summary>
        /// Serializes the specified object into the JSON intermediar type structure. 
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="options">The temporary instructions for serializing the object.</param>
        /// <returns>An intermediary structure that represents the object that can be converted into JSON text.</returns>
        public virtual object SerializeObject(object graph, JsonSerializationOptions options = null)
        {
            // A top-level call starts at depth 0 and uses no caller-supplied enumeration rules.
            return SerializeObject(graph, 0, options);
        }

        /// <summary>
        /// Serializes the specified object into the JSON intermediar type structure. 
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The temporary instructions for serializing the object.</param>
        /// <param name="rules">The serialization instructions for the specified type.</param>
        /// <returns>An intermediary structure that represents the object that can be converted into JSON text.</returns>
        protected virtual object SerializeObject(object graph, int depth, JsonSerializationOptions options = null, DataEnumerationRules rules = null)
        {
            // Null options mean the defaults, so a new instance is made for each call.
            if (options == null)
                options = new JsonSerializationOptions();

            if (graph == null)
                return null;

            // The declared target type must be assignable from this serializer's mapped type.
            // Otherwise the call fails before anything is produced.
            if (options.AssignableFrom != null)
            {
                if (!options.AssignableFrom.GetTypeInfo().IsAssignableFrom(Instructions.TypeDetail))
                {
                    throw new ArgumentException(String.Format("Cannot serialize an instance of type [{0}] because does not implement type [{1}]",
                                                              Instructions.TypeBase, options.AssignableFrom));
                }
            }

            // A graph that is already an intermediate structure is passed through unchanged, so
            // pre-built content can be embedded.
            if (graph is Dictionary<string, object> || graph is JsonContentCollection)
                return graph;

            if (depth < 0)
                depth = 0;

            object serializedOutput;
            // Primitive detection runs before the data contract test. A primitive value therefore
            // never gets a type field, even when AssignableFrom differs.
            if (TrySerializePrimitive(graph, out serializedOutput, options.Format))
                return serializedOutput;

            // The data contract test comes before the plain IEnumerable test. A mapped type that
            // is also a collection gets its mapped members plus its items, not items alone.
            if (IsDataContract(options))
            {
                DataEnumerationRules combinedRules = CombineRules(rules);
                return SerailizeDataContract(graph, depth, options, combinedRules);
            }

            if (graph is IEnumerable)
            {
                DataEnumerationRules combinedRules = CombineRules(rules);
                DynamicCollection mapping = DynamicCollection.Get(graph.GetType());
                return SerializeCollection(mapping, graph, depth, options, combinedRules);
            }

            // A non-primitive object with no map and no enumerator is returned as is. Pass two
            // will write it as a quoted ToString value.
            return graph;
        }

        /// <summary>
        /// Combines the specified collection rules with the preset rules in the instructions.
        /// </summary>
        /// <param name="included">The rules in which to include.</param>
        /// <returns>A combined rule set with the included rules taking precedence.</returns>
        protected virtual DataEnumerationRules CombineRules(DataEnumerationRules included)
        {
            // Rules are rebuilt on every call, so the shared Instructions.Enumeration is never
            // changed.
            DataEnumerationRules results = new DataEnumerationRules();
            if (Instructions.Enumeration != null)
            {
                results.DefaultMap = Instructions.Enumeration.DefaultMap;
                results.InheritOutput = Instructions.Enumeration.InheritOutput;
                results.OutputData.UnionWith(Instructions.Enumeration.OutputData);
                results.OutputCustom.UnionWith(Instructions.Enumeration.OutputCustom);
                foreach (KeyValuePair<Type, DataEnumerationMap> pair in Instructions.Enumeration.TypeMaps)
                    results.TypeMaps.Add(pair.Key, pair.Value);
            }

            if (included != null)
            {
                // An included default map replaces the preset one only when it has a non-blank
                // name. An unnamed default keeps the preset default.
                if (!String.IsNullOrWhiteSpace(included.DefaultMap.Name))
                    results.DefaultMap = included.DefaultMap;

                // InheritOutput always comes from the included rules when they exist, even though
                // the output sets are unioned.
                results.InheritOutput = included.InheritOutput;
                results.OutputData.UnionWith(included.OutputData);
                results.OutputCustom.UnionWith(included.OutputCustom);

                // Included type maps override preset maps for the same type. Maps for other types
                // are added.
                foreach (KeyValuePair<Type, DataEnumerationMap> pair in included.TypeMaps)
                {
                    if (!results.TypeMaps.ContainsKey(pair.Key))
                        results.TypeMaps.Add(pair.Key, pair.Value);
                    else
                        results.TypeMaps[pair.Key] = pair.Value;
                }
            }

            return results;
        }

        /// <summary>
        /// Attempts to serialize the specified value when it's identified as a primitive by the <see cref="DynamicCast"/> library.
        /// </summary>
        /// <param name="graph">The value to serialize.</param>
        /// <param name="result">The output value, if the value was serialized as a primitive.</param>
        /// <param name="format">The format in which to cast the primitive as text.</param>
        /// <returns><c>true</c> if the value is primitive and was serialized, otherwise <c>false</c>.</returns>
        protected virtual bool TrySerializePrimitive(object graph, out object result, string format = null)
        {
            // The switch runs on the declared type of the map, not on the graph. A format string
            // skips it and goes to ToPrimativeString instead. Example: a map for Int32 and graph
            // 42 give the string "42".
            if (String.IsNullOrWhiteSpace(format))
            {
                switch (OpenIdentifier.GetIdentifierCode(Instructions.TypeBase))
                {
                    case IdentifierType.Boolean:
                    case IdentifierType.Char:
                    case IdentifierType.String:
                        // Booleans, chars and strings are kept as their own values, so pass two
                        // writes true/false literals and quoted text.
                        result = graph;
                        return true;
                    case IdentifierType.Byte:
                        // Numbers become strings in JsonParser.NumericCulture, so the decimal
                        // separator does not depend on the current thread culture.
                        result = ((Byte)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Int16:
                        result = ((Int16)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Int32:
                        result = ((Int32)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Int64:
                        result = ((Int64)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.UInt16:
                        result = ((UInt16)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.UInt32:
                        result = ((UInt32)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.UInt64:
                        result = ((UInt64)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.SByte:
                        result = ((SByte)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Decimal:
                        result = ((Decimal)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Single:
                        result = ((Single)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    case IdentifierType.Double:
                        result = ((Double)graph).ToString(JsonParser.NumericCulture);
                        return true;
                    // An Empty identifier code gives null but still counts as handled, so no
                    // further mapping is tried.
                    case IdentifierType.Empty:
                        result = null;
                        return true;
                }
            }

            string castToString;
            // This is reached for non-switch types or when a format is given. A false return means
            // the value is not a primitive and is serialized structurally.
            if (SerializationMap.ToPrimativeString(graph, format, out castToString))
            {
                result = castToString;
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Determines whether or not the target instance is a JSON data package.
        /// </summary>
        /// <param name="options">The current serialization options.</param>
        /// <returns><c>true</c> if the target instance is a data package, otherwise <c>false</c>.</returns>
        protected virtual bool IsDataContract(JsonSerializationOptions options)
        {
            // A type counts as a data contract when it has any mapped members or text. It also
            // counts when the declared type differs from the mapped one, so a derived instance can
            // still carry a type field.
            return (Instructions.Attributes.Count > 0 || Instructions.Properties.Count > 0 || Instructions.Lists.Count > 0 ||
                    Instructions.Text != null || (options.AssignableFrom != null &&
                    Instructions.TypeBase != options.AssignableFrom));
        }

        /// <summary>
        /// Serializes a data contracted property structured for JSON.
        /// </summary>
        /// <param name="graph">The data contract of interest.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The customized parameters for serialization.</param>
        /// <param name="rules">The serailization instructions.</param>
        /// <returns>An intermediary structure that represents the object that can be converted into JSON text.</returns>
        protected virtual object SerailizeDataContract(object graph, int depth, JsonSerializationOptions options, DataEnumerationRules rules)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Members are added in order: attributes, lists, properties, then text. With equal
            // keys, a later one overwrites an earlier one in SetProperty.
            for (int i = 0; i < Instructions.Attributes.Count; i++)
                AppendAttribute(Instructions.Attributes[i], values, graph, options);

            for (int i = 0; i < Instructions.Lists.Count; i++)
                AppendList(Instructions.Lists[i], values, graph, depth, options);
            for (int i = 0; i < Instructions.Properties.Count; i++)
                AppendProperty(Instructions.Properties[i], values, graph, depth, options);

            if (Instructions.Text != null)
                AppendAttribute(Instructions.Text, values, graph, options);


            // Enumerable contracts also write their items unless the map opts out.
            if (graph is IEnumerable && !Instructions.IgnoreEnumerator)
            {
                DynamicCollection mapping = DynamicCollection.Get(graph.GetType());
                object wrapped = SerializeCollection(mapping, graph, depth, options, rules);

                // A dictionary-shaped result has its pairs merged into the object's own members. A
                // list-shaped result goes under the items key instead.
                IDictionary<string, object> appendables = wrapped as IDictionary<string, object>;
                if (appendables != null)
                {
                    MergeProperties(values, appendables,
                                    options.EmitNulls);
                }
                else
                {
                    // A custom items field name on the map wins over the default "$values".
                    string key = !String.IsNullOrWhiteSpace(Instructions.ItemsField) ? Instructions.ItemsField : ItemsField;
                    SetProperty(values, key, wrapped, options.EmitNulls);
                }
            }

            // The type field is added last, so no mapped member with the same key can overwrite
            // it.
            CheckForDerivedType(options, values);
            return values;
        }

        /// <summary>
        /// Appends the runtime type as a value of the specified values dictionary if the specified type in the options is different than
        /// the derrived type specified.
        /// </summary>
        /// <param name="options">The serialization options to evaluate.</param>
        /// <param name="values">The values dictionary to append the type to.</param>
        private void CheckForDerivedType(JsonSerializationOptions options, IDictionary<string, object> values)
        {
            // Without a declared type there is nothing to compare against, so no type field is
            // written.
            if (options.AssignableFrom == null)
                return;

            Type checkForNulls = options.AssignableFrom;
            TypeInfo nullableCheck = checkForNulls.GetTypeInfo();
            // Nullable<T> is unwrapped so that a T value declared as T? is not marked as derived.
            if (nullableCheck.IsValueType && nullableCheck.IsGenericType && checkForNulls.GetGenericTypeDefinition() == _nullableType)
            {
                var arguments = checkForNulls.GenericTypeArguments;
                if (arguments.Length == 1)
                    checkForNulls = arguments[0];
            }

            if (Instructions.TypeBase != checkForNulls)
            {
                // The type field name is taken from the declared type's map, so an interface or
                // base type can choose its own key.
                var interfaceInstructions = SerializationMap.Generate(checkForNulls);
                string key = !String.IsNullOrWhiteSpace(interfaceInstructions.TypeField) ? interfaceInstructions.TypeField : JsonTypeSerializer.TypeField;
                SetProperty(values, key, Instructions.GetFullName(), options.EmitNulls);
            }
        }

        /// <summary>
        /// Sets the specified property with the specified value, adhering to the behaviors set in the target options for serialization.
        /// </summary>
        /// <param name="values">The properties to modify.</param>
        /// <param name="name">The key to add or update.</param>
        /// <param name="value">The value to assign to the specified key.</param>
        /// <param name="emitNulls">The serialization options for null data.</param>
        protected virtual void SetProperty(IDictionary<string, object> values, string name, object value, bool? emitNulls)
        {
            if (values.ContainsKey(name))
            {
                // With emitNulls at false or null, a null value removes an existing key instead of
                // storing null. Only an explicit true keeps nulls.
                if (emitNulls == true || value != null)
                {
                    values[name] = value;
                }
                else
                {
                    values.Remove(name);
                }
            }
            else
            {
                if (emitNulls == true || value != null)
                    values.Add(name, value);
            }
        }

        /// <summary>
        /// Merges a set of properties into the existing dictionary, adhering to the behaviors set in the target options for serialization.
        /// </summary>
        /// <param name="values">The set of properties to modify.</param>
        /// <param name="append">The properties to add or replace to the values set.</param>
        /// <param name="emitNulls">The serialization options for null data.</param>
        private void MergeProperties(IDictionary<string, object> values, IDictionary<string, object> append, bool? emitNulls)
        {
            foreach (KeyValuePair<string, object> pair in append)
                SetProperty(values, pair.Key, pair.Value, emitNulls);
        }

        /// <summary>
        /// Sets the specified output features for the specified serialization mapping.
        /// </summary>
        /// <param name="options">The current serialization options to modify.</param>
        /// <param name="map">The map to extract the output information from.</param>
        protected virtual void SetOutput(JsonSerializationOptions options, IDataOutputMap map)
        {
            // When InheritOutput is false, the output sets from the parent are discarded before
            // this map's sets are added.
            if (!map.InheritOutput)
                options.OutputData.Clear();

            if (map.OutputData != null)
            {
                foreach (var mapped in map.OutputData)
                {
                    if (!options.OutputData.Contains(mapped))
                        options.OutputData.Add(mapped);
                }
            }
            if (map.OutputCustom != null)
            {
                foreach (var mapped in map.OutputCustom)
                {
                    if (!options.OutputCustom.Contains(mapped))
                        options.OutputCustom.Add(mapped);
                }
            }
        }

        /// <summary>
        /// Determines whether or not the the specified serialization map can be serialized with the provided options.
        /// </summary>
        /// <param name="options">The current serialization options.</param>
        /// <param name="map">The target map.</param>
        /// <returns><c>true</c> if the map can be serialized, otherwise <c>false</c>.</returns>
        private bool CanSerialize(JsonSerializationOptions options, DataBaseMap map)
        {
            // Empty output sets mean no filtering, so every member is serialized. A member marked
            // DataSetType.All always passes.
            if ((options.OutputData.Count == 0 && options.OutputCustom.Count == 0) || map.DataSet == DataSetType.All)
                return true;

            foreach (DataSetType outputType in options.OutputData)
            {
                // A flag set matches when every bit of the requested set is on the member.
                // Example: a member tagged A|B passes a request for A but not a request for A|C.
                if ((((map.DataSet & outputType) == outputType)) || outputType == DataSetType.All)
                    return true;
            }

            foreach (string outputType in options.OutputCustom)
            {
                if (map.CustomSet.Contains(outputType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Appends the attribute information for the specified serialization mapping to the target JSON values collection.
        /// </summary>
        /// <param name="map">The serialization mapping for the attribute, or text.</param>
        /// <param name="values">The output values collection to append the mapped property to.</param>
        /// <param name="graph">The source object the mapping applies to.</param>
        /// <param name="options">The serialization options to evaluate.</param>
        protected virtual void AppendAttribute(DataBaseMap map, IDictionary<string, object> values, object graph, JsonSerializationOptions options)
        {
            if (!CanSerialize(options, map))
                return;

            object mapValue = map.GetMappedValue(graph, true);
            // A null attribute value is skipped completely, even when emitNulls is true.
            if (mapValue == null)
                return;

            // The primitive attempt uses a map of the value's runtime type, not the member's
            // declared type.
            var serializer = new JsonTypeSerializer(mapValue.GetType());

            object serializedCast;
            if (serializer.TrySerializePrimitive(mapValue, out serializedCast, map.Format))
            {
                SetProperty(values, map.GetDefaultName(), serializedCast, options.EmitNulls);
                return;
            }

            // A non-primitive attribute value is always written as text: formatted, parsable, or
            // plain ToString.
            if (!String.IsNullOrWhiteSpace(map.Format) && mapValue is IFormattable)
                serializedCast = ((IFormattable)mapValue).ToString(map.Format, null);
            else if (mapValue is IParsableString)
                serializedCast = ((IParsableString)mapValue).ToParsableString(map.Format);
            else
                serializedCast = mapValue.ToString();

            SetProperty(values, map.GetDefaultName(), serializedCast, options.EmitNulls);
        }

        /// <summary>
        /// Appends the specified data mapped property to the target JSON values collection.
        /// </summary>
        /// <param name="map">The serialization mapping for the recognized property.</param>
        /// <param name="values">The output values collection to append the mapped property to.</param>
        /// <param name="graph">The source object the mapping applies to.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The serialization options to evaluate.</param>
        protected virtual void AppendProperty(DataPropertyMap map, IDictionary<string, object> values, object graph, int depth, JsonSerializationOptions options)
        {
            if (!CanSerialize(options, map))
                return;

            Object mapValue = map.GetMappedValue(graph, true);
            
            object output;
            if (mapValue != null)
            {
                // The copied options let this property's format, declared type and output sets
                // apply to its subtree only. The caller's options are left unchanged.
                JsonSerializationOptions created = options.CopyBasics();
                created.Format = map.Format;
                // The member's declared type becomes AssignableFrom. A runtime subtype therefore
                // gets a type field.
                created.AssignableFrom = map.Accessor.ArgumentType;
                SetOutput(created, map);
                // The value is serialized with a map of its runtime type, one level deeper.
                output = new JsonTypeSerializer(mapValue.GetType()).SerializeObject(mapValue, depth + 1, created);
            }
            else
            {
                output = null;
            }

            SetProperty(values, map.GetDefaultName(), output, options.EmitNulls);
        }

        /// <summary>
        /// Appends the specified data mapped property to the target JSON values collection.
        /// </summary>
        /// <param name="map">The serialization mapping for the recognized property.</param>
        /// <param name="values">The output values collection to append the mapped property to.</param>
        /// <param name="graph">The source object the mapping applies to.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The serialization options to evaluate.</param>
        protected virtual void AppendList(DataListMap map, IDictionary<string, object> values, object graph, int depth, JsonSerializationOptions options)
        {
            if (!CanSerialize(options, map))
                return;

            Object mapValue = map.GetMappedValue(graph, true);
            
            object output;
            if (mapValue != null)
            {
                // The collection map comes from the member's declared type, so the item type used
                // for type fields comes from the declaration.
                var collection = DynamicCollection.Get(map.Accessor.ArgumentType);
                DataEnumerationRules rules = new DataEnumerationRules();
                rules.InheritOutput = map.InheritOutput;
                rules.OutputData.UnionWith(map.OutputData);
                rules.OutputCustom.UnionWith(map.OutputCustom);
                rules.TypeMaps = map.TypeMaps;
                // List members are always written as arrays, even when the value is a dictionary.
                output = SerializeArray(collection, mapValue as IEnumerable, depth, options, rules);
            }
            else
            {
                output = null;
            }

            SetProperty(values, map.GetDefaultName(), output, options.EmitNulls);
        }

        /// <summary>
        /// Serializes the specified collection into the appropriate dictionary or array structure, depending on the dynamic mapping
        /// of the collection type.
        /// </summary>
        /// <param name="mapping">The dynamic collection map for the source collection.</param>
        /// <param name="graph">The collection instance to serialize.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The customized serialization parameters.</param>
        /// <param name="rules">The serialization instructions.</param>
        /// <returns>The collection in an intermediary output structure, either a <see cref="JsonContentCollection"/> or <see cref="Dictionary{TKey, TValue}"/>.</returns>
        protected virtual object SerializeCollection(DynamicCollection mapping, object graph, int depth, JsonSerializationOptions options, DataEnumerationRules rules)
        {
            IEnumerable enumerable = graph as IEnumerable;
            if (enumerable == null)
                return graph;

            IDictionary dictionary = graph as IDictionary;
            // Dictionaries whose keys cannot become strings fall back to being written as arrays
            // of entries.
            if (dictionary != null && CanSerializeDictionary(mapping))
                return SerializeDictionary(mapping, dictionary, depth, options);

            return SerializeArray(mapping, enumerable, depth, options, rules);
        }

        /// <summary>
        /// Serializes the specified enumerable into an array structure.
        /// </summary>
        /// <param name="mapping">The dynamic collection map for the source collection.</param>
        /// <param name="input">The collection instance to serialize.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The customized serialization parameters.</param>
        /// <param name="rules">The serialization rules for the content of the array.</param>
        /// <returns>The current enumerable collection in an intermediary output structure, represented as a <see cref="JsonContentCollection"/>.</returns>
        protected virtual object SerializeArray(DynamicCollection mapping, IEnumerable input, int depth, JsonSerializationOptions options, DataEnumerationRules rules)
        {
            if (input == null)
                return null;

            // Only a single generic argument gives an item type. Without one, AssignableFrom is
            // null and items get no type field.
            var extractAssignableType = mapping.GenericArguments.Length == 1 ? mapping.GenericArguments[0] : null;

            JsonContentCollection results = new JsonContentCollection();
            foreach (object value in input)
            {
                // Null items keep their place as null, so the array length and positions match the
                // source.
                if (value == null)
                {
                    results.Add(null);
                    continue;
                }

                SerializationMap typeMap = SerializationMap.Generate(value.GetType());

                JsonSerializationOptions suboptions = options.CopyBasics();
                suboptions.AssignableFrom = extractAssignableType;

                // Rules are looked up by the exact runtime type of the item. Subclasses do not
                // match a base type entry and use the default map instead.
                DataEnumerationMap runtimeRule = FindRule(rules, typeMap.TypeBase);
                
                if (runtimeRule != null)
                    SetOutput(suboptions, runtimeRule);
                else
                    SetOutput(suboptions, rules);

                object wrapped = new JsonTypeSerializer(typeMap).SerializeObject(value, depth + 1, suboptions);
                results.Add(wrapped);
            }
            return results;
        }

        /// <summary>
        /// Locates the rule based on the specified type within the provided set of rules. 
        /// </summary>
        /// <param name="rules">The list of rules to search.</param>
        /// <param name="type">The target type to match.</param>
        /// <returns>The matching map in the source rules, or the default rule.</returns>
        protected virtual DataEnumerationMap FindRule(DataEnumerationRules rules, Type type)
        {
            DataEnumerationMap match;
            if (rules.TypeMaps.TryGetValue(type, out match))
                return match;
            else
                return rules.DefaultMap;
        }

        /// <summary>
        /// Serializes the specified dictionary into a named values structure with key-value pairs. 
        /// </summary>
        /// <param name="mapping">The dynamic collection map for the source collection.</param>
        /// <param name="input">The collection instance to serialize.</param>
        /// <param name="depth">The current recursion depth.</param>
        /// <param name="options">The customized serialization parameters.</param>
        /// <returns>The dictionary in an intermediary output structure, represented as a <see cref="Dictionary{TKey, TValue}"/>.</returns>
        protected virtual object SerializeDictionary(DynamicCollection mapping, IDictionary input, int depth, JsonSerializationOptions options)
        {
            Type valueType = mapping.GenericArguments.Length == 2 ? mapping.GenericArguments[1] : null;
            Dictionary<string, object> properties = new Dictionary<string, object>();

            foreach (object key in input.Keys)
            {
                // Null keys are skipped, since JSON property names cannot be null.
                if (key == null)
                    continue;

                string stringKey;
                // A parsable key form wins over primitive conversion, and ToString is the last
                // resort. Two keys that give the same string keep the last value.
                if (key is IParsableString)
                    stringKey = ((IParsableString)key).ToParsableString(null);
                else if (!SerializationMap.ToPrimativeString(key, out stringKey))
                    stringKey = key.ToString();

                object dictValue = input[key];
                object wrapped;
                if (dictValue != null)
                {
                    JsonSerializationOptions subOptions = options.CopyBasics();
                    subOptions.AssignableFrom = valueType;
                    wrapped = new JsonTypeSerializer(dictValue.GetType()).SerializeObject(dictValue, depth + 1, subOptions);
                }
                else
                {
                    wrapped = null;
                }

                SetProperty(properties, stringKey, wrapped, options.EmitNulls);
            }

            // A dictionary declared under another type also gets a type field among its keys.
            CheckForDerivedType(options, properties);
            return properties;
        }

        /// <summary>
        /// Determines whether or not the specified mapping for a collection can be published as a JSON dictionary or named values structure.
        /// </summary>
        /// <param name="mapping">The collection of interest.</param>
        /// <returns><c>true</c> if the collection can be represented as named values, otherwise <c>false</c>.</returns>
        protected virtual bool CanSerializeDictionary(DynamicCollection mapping)
        {
            if (!mapping.IsDictionary || mapping.GenericArguments.Length != 2)
                return false;

            // Only keys that can be cast to or parsed from a string can round-trip as JSON
            // property names.
            var caster = DynamicCast.Get(mapping.GenericArguments[0]);
            return caster.IsPrimitive || caster.IsParsable;
        }

        /// <summary>
        /// Represents the runtime type of a nullable instance.
        /// </summary>
        private static Type _nullableType = typeof(Nullable<>);
    }

}
