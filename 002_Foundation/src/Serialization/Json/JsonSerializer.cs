/*
 * Writes an object graph as JSON text by walking it recursively with type maps from a resolver.
 * All public overloads funnel into the TextWriter one, which fills in default options and a
 * resolver. SerializeFragment picks, per value, a primitive, an object (map) or an array form and
 * dispatches to SerializeMap or SerializeEnumerable, which call back into it for every member.
 * Each nested level gets a copy of the options carrying what the parent knows: the declared type
 * or map, format and size limit. That copy lets a child detect when its runtime type differs from
 * the declared one and then emit a type-name field.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Foundation.Reflection;

namespace Foundation.Serialization.Json
{
	public static class JsonSerializer
	{
		public static readonly string TypeField = "$type";
		public static readonly string ItemsField = "$values";

		/// <summary>
		/// Field name written before an object's members when its runtime type differs from the
		/// declared one, unless the declared map names its own field.
		/// </summary>
		public static string Serialize(object graph, JsonSerializationOptions options = null)
		{
			var builder = new StringBuilder(256); // shouldn't be on average larger than 256 characters
			Serialize(graph, builder, options);
			return builder.ToString();
		}

		public static void Serialize(object graph, StringBuilder output, JsonSerializationOptions options = null)
		{
			// Disposing the StringWriter only ends the writer; the text stays in the caller's
			// builder.
			using (var writer = new StringWriter(output))
				Serialize(graph, writer, options);
		}

		/// <summary>
		/// Disposing the StreamWriter flushes it and, with the standard library's default, also
		/// closes the passed stream.
		/// </summary>
		public static void Serialize(object graph, Stream output, JsonSerializationOptions options = null)
		{
			using (var writer = new StreamWriter(output))
				Serialize(graph, writer, options);
		}

		public static void Serialize(object graph, TextWriter writer, JsonSerializationOptions options = null)
		{
			if (options == null)
				options = new JsonSerializationOptions();

			if (options.TypeResolver == null)
				options.TypeResolver = SerializationTypeResolver.Default;

			try
			{
				SerializeFragment(graph, writer, 0, options);
			}
			finally
			{
				// Runs even when serialization throws, so the options hand back their buffer
				// either way.
				options.ReturnBuffer();
			}
		}

		private static void SerializeFragment(object graph, TextWriter writer, int depth, JsonSerializationOptions options)
		{
			// A null is written only when EmitNull is Always or the caller has already written a
			// key or comma (MustEmit), which keeps the surrounding JSON valid. At top level with
			// other settings, nothing is written.
			if (graph == null)
			{
				if (options.EmitNull == EmitValue.Always
					|| options.MustEmit)
					writer.Write("null");
				return;
			}
			else if (JsonPrimitiveSerializer.TrySerializePrimitive(writer, graph, options))
				return;

			var type = graph.GetType();
			var map = (ITypeMap)null;
			// When the runtime type is exactly the declared element type, the declared map is
			// reused instead of resolving a new one.
			if (type != options.AssignableFrom)
				map = options.TypeResolver.GetTypeMap(type);
			else
				// this accounts for inheritance/implementation scenarios where
				// we want to use a derived or implemented mapping
				map = options.AssignableMap;

			var primitiveType = options.PrimitiveType;
			// Choice order: an explicit primitive type in the options wins, then the map's own
			// primitive type. Next comes object form for types with properties, derived types and
			// dictionaries, then array form for enumerables. Dictionaries are tested before
			// IEnumerable, so a Dictionary becomes a JSON object, not an array.
			if (primitiveType == DataPrimitiveType.Default)
			{
				var mapPrimitive = (map == null ? null : (DataPrimitiveType?)map.PrimitiveType);
				if ((mapPrimitive ?? DataPrimitiveType.Default) != DataPrimitiveType.Default)
					primitiveType = map.PrimitiveType;
				else if ((map != null && map.Properties?.Count > 0) // inheritance/implementation
					|| IsDerived(map, options)
					|| graph is IDictionary
					|| graph is IDictionarySerialization)
					primitiveType = DataPrimitiveType.Dictionary;
				else if (graph is IEnumerable
					|| graph is ICollectionSerialization)
					primitiveType = DataPrimitiveType.Array;
			}

			if (primitiveType == DataPrimitiveType.Dictionary)
				SerializeMap(writer, map, graph, depth, options);
			else if (primitiveType == DataPrimitiveType.Array)
				SerializeEnumerable(writer, graph, depth, map, options);
			else
				JsonPrimitiveSerializer.SerializeString(writer, (options.Format != null && graph is IFormattable formattable ? formattable.ToString(options.Format, null) : graph.ToString()));
		}

		/// <summary>
		/// True only when a declared type is known and the mapped runtime type is none of the
		/// declared type or its default type, collection or dictionary mappings. A true result
		/// means a type-name field must be written.
		/// </summary>
		public static bool IsDerived(ITypeMap map, JsonSerializationOptions options)
		{
			return map != null
				&& options.AssignableFrom != null
				&& map.Type != options.AssignableFrom
				&& map.Type != options.AssignableMap?.DefaultType?.Type
				&& map.Type != options.AssignableMap?.DefaultCollection?.Type
				&& map.Type != options.AssignableMap?.DefaultDictionary?.Type;
		}

		private static void SerializeMap(TextWriter output, ITypeMap map, object graph, int depth, JsonSerializationOptions options)
		{
			depth++;
			output.Write('{');
			// Counts members already written so the next one knows to prepend a comma; the type
			// field counts as one.
			int index = 0; // in order to add the commas we track the index instead of resetting the start (code cleanliness without useless memory allocation)

			if (IsDerived(map, options))
			{
				AppendTypeName(output, map, options);
				index++;
			}

			// Properties come first and dictionary entries follow in the same object, so a type
			// that has both yields one merged object.
			if (map?.Properties != null)
				foreach (var property in map.Properties)
					if (SerializeProperty(output, property, index, graph, depth, options))
						index++;
			if (graph is IDictionarySerialization)
			{
				var serialDictionary = (IDictionarySerialization)graph;
				index += SerializeCustomDictionary(output, map, index, serialDictionary, depth, options);
			}
			else if (graph is IDictionary)
			{
				var dictionary = (IDictionary)graph;
				index += SerializeDictionary(output, map, index, dictionary, depth, options);
			}

			output.Write('}');
		}

		private static void AppendTypeName(TextWriter output, ITypeMap map, JsonSerializationOptions options)
		{
			// Uses the declared map's TypeField when it is not blank, otherwise "$type".
			var field = string.IsNullOrWhiteSpace(options.AssignableMap.TypeField) ? TypeField : options.AssignableMap.TypeField;
			JsonPrimitiveSerializer.SerializeSafeString(output, field);
			output.Write(':');
			JsonPrimitiveSerializer.SerializeSafeString(output, map.GetFullName());
		}

		private static bool SerializeProperty(TextWriter output, IPropertyMap property, int index, object graph, int depth, JsonSerializationOptions options)
		{
			// Only readable properties with a getter are written; the return value tells the
			// caller whether a member was emitted, so commas are placed only between written
			// members.
			if ((property.Access & DataAccessMode.Read) == DataAccessMode.Read && property.GetMethod != null)
			{
				object val;

				// With a plain getter, nulls (unless EmitNull is Always) and, under
				// EmitDefaultValue Never, default value types are skipped. With a try-getter, its
				// result alone decides, and these checks do not apply.
				if (property.TryGetMethod == null)
				{
					val = property.GetMethod.Invoke(graph);
					if (val == null && options.EmitNull != EmitValue.Always)
						return false;

					if (options.EmitDefaultValue == EmitValue.Never && IsDefaultValue(property, val))
						return false;
				}
				else
				{
					if (!property.TryGetMethod.Invoke(graph, out val))
						return false;
				}

				if (index > 0)
					output.Write(',');
				JsonPrimitiveSerializer.SerializeSafeString(output, property.Name);
				output.Write(':');
				var propertyOptions = SetupPropertyOptions(options, property);
				SerializeFragment(val, output, depth, propertyOptions);
				return true;
			}

			return false;
		}

		private static bool IsDefaultValue(IPropertyMap property, object value)
		{
			// Only value types can count as default; a reference value is never skipped here. A
			// boxed int is compared by Equals with the boxed default from the property's type
			// management.
			return value is ValueType && Equals(value, property.ReturnValue.TypeManagement.DefaultValue);
		}

		private static JsonSerializationOptions SetupPropertyOptions(JsonSerializationOptions options, IPropertyMap property)
		{
			var propertyOptions = options.CopyBasics();
			// The declared return map lets the nested call reuse it or detect a derived value;
			// MustEmit is set because the key is already written and needs a value even when it is
			// null.
			propertyOptions.AssignableMap = property.ReturnValue;
			propertyOptions.PrimitiveType = property.PrimitiveType;
			propertyOptions.Format = property.Format;
			propertyOptions.MaximumSize = property.MaximumSize;
			propertyOptions.MustEmit = true;
			return propertyOptions;
		}

		private static int SerializeCustomDictionary(TextWriter output, ITypeMap map, int index, IDictionarySerialization dictionary, int depth, JsonSerializationOptions options)
		{
			var dictionaryOptions = SetupDictionaryOptions(map, options);
			var pairs = dictionary.GetSerializedPairs(options.TypeResolver);
			var itemIndex = 0;
			foreach (var pair in pairs)
			{
				// Needs a comma if any property or earlier entry was written before this one.
				if (index > 0 || itemIndex > 0)
					output.Write(',');
				// Keys are always written as strings via ToString, so a numeric key 5 becomes "5".
				JsonPrimitiveSerializer.SerializeString(output, pair.Key?.ToString());
				output.Write(':');
				SerializeFragment(pair.Value, output, depth, dictionaryOptions);
				itemIndex++;
			}
			return itemIndex;
		}

		private static int SerializeDictionary(TextWriter output, ITypeMap map, int index, IDictionary dictionary, int depth, JsonSerializationOptions options)
		{
			var dictionaryOptions = SetupDictionaryOptions(map, options);
			var enumerator = dictionary.GetEnumerator();
			var itemIndex = 0;
			while (enumerator.MoveNext())
			{
				if (index > 0 || itemIndex > 0)
					output.Write(',');
				JsonPrimitiveSerializer.SerializeString(output, enumerator.Key?.ToString());
				output.Write(':');
				SerializeFragment(enumerator.Value, output, depth, dictionaryOptions);
				itemIndex++;
			}
			return itemIndex;
		}

		private static JsonSerializationOptions SetupDictionaryOptions(ITypeMap map, JsonSerializationOptions options)
		{
			var dictionaryOptions = options.CopyBasics();
			dictionaryOptions.MustEmit = true;
			return dictionaryOptions;
		}

		/// <summary>
		/// Writes a JSON array, taking elements from GetSerializedElements for custom collections
		/// or enumerating the object directly.
		/// </summary>
		private static void SerializeEnumerable(TextWriter output, object array, int depth, ITypeMap map, JsonSerializationOptions options)
		{
			var elementOptions = SetupEnumerableOptions(options, map);

			IEnumerable enumerable;
			if (array is ICollectionSerialization)
			{
				var serialCollection = (ICollectionSerialization)array;
				enumerable = serialCollection.GetSerializedElements(options.TypeResolver);
			}
			else
				enumerable = (IEnumerable)array;

			output.Write('[');
			depth++;
			// With no map or no size set, the limit is effectively unlimited.
			var limit = map?.MaximumSize ?? long.MaxValue;
			long index = 0;
			foreach (var element in enumerable)
			{
				// record attributes should not check length
				if (index >= limit)
					throw new ArgumentOutOfRangeException($"Collection exceeds the maximum allowed size of {limit}");
				if (index > 0)
					output.Write(',');

				SerializeFragment(element, output, depth, elementOptions);
				index++;
			}

			output.Write(']');
		}

		private static JsonSerializationOptions SetupEnumerableOptions(JsonSerializationOptions options, ITypeMap map)
		{
			var elementOptions = options.CopyBasics();
			elementOptions.MustEmit = true;
			if (map == null)
				return elementOptions;

			// The element type is the collection's single generic argument; for example, Animal
			// for a List of Animal, so elements of a subclass get a type field.
			elementOptions.AssignableFrom = GetCollectionType(map.TypeManagement.Collection);
			if (elementOptions.AssignableFrom != null)
				if (elementOptions.AssignableFrom == typeof(object) || elementOptions.AssignableFrom == typeof(ValueType))
					elementOptions.AssignableFrom = null; // ignore enumeration, we want to leverage the full graph

			return elementOptions;
		}

		private static Type GetCollectionType(DynamicCollection collection)
		{
			// Non-generic collections or ones with several arguments, such as dictionaries, yield
			// null, and the elements then get no declared type.
			if (collection.GenericArguments != null && collection.GenericArguments.Length == 1)
				return collection.GenericArguments[0];
			return null;
		}
	}
}
