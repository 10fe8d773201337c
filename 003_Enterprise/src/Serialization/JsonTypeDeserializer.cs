/*
 * Turns JSON parsed into dictionaries, collections and scalars into an instance of the type that a
 * SerializationMap describes. DeserializeFromObject is the hub. It first honours a type
 * discriminator key for derived types, then sends interface or abstract targets to a default
 * concrete type. After that it hands dictionaries to member-by-member population, collections to
 * add or append logic, and anything else to a cast or parse. Nested values are handled by building
 * a new deserializer for the member or item type and recursing, usually with a copied options
 * object so that changes to AllowDerivedTypes, ThrowOnUnknown or SkipKeys stay inside that branch.
 * Keys used by members are recorded, so that when the target is itself a dictionary the leftover
 * keys become its entries.
 */
using Enterprise.Serialization;
using JsonDeserializer = Enterprise.Serialization.JsonTypeDeserializer;
using JsonDeserializerOptions = Enterprise.Serialization.JsonDeserializationOptions;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Enterprise.Reflection;

namespace Enterprise.Serialization
{
	/// <summary>
	/// Its only state is the map in Instructions, so nested types get their own new instance
	/// instead of reusing this one.
	/// </summary>
	public class JsonTypeDeserializer
	{
		public JsonTypeDeserializer( Type asType )
		{
			Instructions = SerializationMap.Generate( asType );
		}

		public JsonTypeDeserializer( SerializationMap instructions )
		{
			Instructions = instructions;
		}

		public SerializationMap Instructions { get; private set; }

		public object Deserialize( string message, JsonDeserializerOptions options = null )
		{
			return Deserialize(message, null, options);
		}

		public object Deserialize( string message, object destination, JsonDeserializerOptions options = null )
		{
			// Parsing yields the generic object graph that DeserializeFromObject walks; no
			// enumeration rules apply at the top level.
			var source = JsonObject.Parse(message);
			return DeserializeFromObject( source, destination, null, options );
		}

		public object DeserializeFromObject( object source, JsonDeserializerOptions options = null )
		{
			return DeserializeFromObject( source, null, null, options );
		}

		public object DeserializeFromObject( object source, object destination, DataEnumerationRules rules = null, JsonDeserializerOptions options = null )
		{
			// nothing to do...
			if ( source == null )
			{
				// A JSON null for a value type yields its default, for example 0 for int, because
				// null cannot be returned as that type.
				if ( Instructions.TypeDetail.IsValueType )
				{
					return Activator.CreateInstance( Instructions.TypeBase );
				}
				else
				{
					return null;
				}
			}
			else if ( options == null )
			{
				// Options are defaulted only here, after the null check, since the null path never
				// reads them.
				options = new JsonDeserializerOptions();
			}

			Object result;

			var dict = source as IDictionary;
			// The discriminator is checked before anything else, so a recognised type key
			// overrides the declared target type.
			if( dict != null && options.AllowDerivedTypes && TryDerivedType( dict, destination, out result, rules, options ) )
			{
				return result;
			}

			var collection = source as ICollection;

			if( Instructions.TypeDetail.IsInterface || Instructions.TypeDetail.IsAbstract )
			{
				Type baseType = null;

				// The JSON shape picks the fallback: an array uses DefaultCollection, while an
				// object or scalar uses DefaultType.
				if( dict == null && collection != null && Instructions.DefaultCollection != null )
				{
					baseType = Instructions.DefaultCollection;
				}
				else if( Instructions.DefaultType != null )
				{
					baseType = Instructions.DefaultType;
				}

				// The inequality guard stops endless recursion when the default is the target
				// itself, and clearing AllowDerivedTypes stops the discriminator from being
				// checked again.
				if( baseType != null && Instructions.TypeBase != baseType )
				{
					var copy = options.Copy();
					copy.AllowDerivedTypes = false;

					return new JsonDeserializer( SerializationMap.Generate( baseType ) )
						.DeserializeFromObject( source, destination, rules, copy );
				}
			}

			// Dictionaries are tested before collections because an IDictionary is also an
			// ICollection and would otherwise be read as a list.
			if( dict != null )
			{
				return DeserializeDictionary( dict, options, destination );
			}
			else if( collection != null )
			{
				return DeserializeCollection( collection, options, destination, rules );
			}
			else if( TryDeserializeCast( source, out result ) )
			{
				return result;
			}
			else if ( options.ThrowOnUnknown )
			{
				throw new InvalidOperationException("Unable to deserialize the JSON-derived object into the specified type.");
			}
			else if ( Instructions.TypeDetail.IsValueType )
			{
				// With ThrowOnUnknown off, an unconvertible value quietly becomes the type's
				// default or null.
				return Activator.CreateInstance( Instructions.TypeBase );
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the discriminator key, "$type" unless the map names another, and looks up its
		/// string value in DerivedTypeMap. It returns false when the key is missing, its value is
		/// null or the value is not mapped.
		/// </summary>
		private bool TryDerivedType( IDictionary source, object destination, out object result, DataEnumerationRules rules, JsonDeserializerOptions options )
		{
			result = null;

			var typeField = !string.IsNullOrWhiteSpace( Instructions.TypeField ) ? Instructions.TypeField : "$type";
			if ( !source.Contains( typeField ) )
			{
				return false;
			}

			var val = source[typeField];
			if( val == null )
			{
				return false;
			}

			var key = val.ToString();
			SerializationMap type;
			if ( Instructions.DerivedTypeMap.TryGetValue( key, out type ) )
			{
				var copy = options.Copy();
				copy.AllowDerivedTypes = false;
				// Adding the discriminator to SkipKeys seeds the found set in
				// DeserializeDictionary, so the key is not later added as a dictionary entry.
				copy.SkipKeys.Add(typeField);

				if (destination == null)
				{
					// A destination that was passed in is kept as is; only a missing one is
					// created as the derived type.
					destination = Activator.CreateInstance(type.TypeBase);
				}

				result = new JsonDeserializer( type )
					.DeserializeFromObject( source, destination, rules, copy );

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Merges two rule sets. AllowDerivedTypes is true if either is true. The secondary
		/// DefaultMap replaces the primary one only when it has a name. On duplicate TypeMaps keys
		/// the primary entry wins.
		/// </summary>
		private static DataEnumerationRules Combine( DataEnumerationRules primary, DataEnumerationRules secondary )
		{
			var map = new DataEnumerationRules();

			if ( primary != null )
			{
				if ( primary.AllowDerivedTypes )
				{
					map.AllowDerivedTypes = true;
				}

				map.DefaultMap = primary.DefaultMap;

				foreach ( var type in primary.TypeMaps )
				{
					map.TypeMaps.Add( type.Key, type.Value );
				}
			}

			if ( secondary != null )
			{
				if ( secondary.AllowDerivedTypes )
				{
					map.AllowDerivedTypes = true;
				}

				if ( !String.IsNullOrEmpty( secondary.DefaultMap.Name ) )
				{
					map.DefaultMap = secondary.DefaultMap;
				}

				foreach ( var type in secondary.TypeMaps )
				{
					if ( !map.TypeMaps.ContainsKey( type.Key ) )
					{
						map.TypeMaps.Add( type.Key, type.Value );
					}
				}
			}

			return map;
		}

		/// <summary>
		/// Tries three conversions in order: use the value directly when no cast is needed, parse a
		/// string when the target type is parsable, then an open cast. For example, "42" aimed at
		/// int passes the second step.
		/// </summary>
		private bool TryDeserializeCast( object source, out object result )
		{
			var dynamicCast = DynamicCast.Get( Instructions.TypeBase );

			// check for out-of-the-box cast - can both directions
			if ( !DynamicCast.RequiresCasting( dynamicCast.TypeDetail, source.GetType() ) )
			{
				result = source;
				return true;
			}
			else if ( source is String && dynamicCast.IsParsable && dynamicCast.TryParse( (string)source, out result ) )
			{
				return true;
			}
			else if ( DynamicCast.TryOpenCast( source, dynamicCast.TypeBase, out result ) )
			{
				return true;
			}
			else
			{
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Call rules are merged with the type's own enumeration rules, the type's rules taking
		/// precedence.
		/// </summary>
		private object DeserializeCollection( ICollection source, JsonDeserializerOptions options, object destination = null, DataEnumerationRules rules = null )
		{
			if ( source == null )
			{
				return null;
			}

			var includeRules = rules == null ? Instructions.Enumeration : 
				Combine( Instructions.Enumeration, rules );

			var manager = DynamicCollection.Get(Instructions.TypeBase);
			// Types with an Add method are filled in place. Arrays are grown one element at a
			// time. Any other collection type is created empty and the JSON items are dropped.
			if ( manager.ImplementsAdd)
			{
				if ( destination == null )
				{
					destination = Activator.CreateInstance( Instructions.TypeBase );
				}

				return DeserializeCollection( manager, options, source, destination, includeRules );
			}
			else if ( manager.Style == CollectionStyle.Array) 
			{
				if( destination == null )
				{
					// The array starts with zero length; DeserializeArray reassigns destination
					// after each append because an array cannot grow in place.
					destination = Array.CreateInstance( manager.GenericArguments[0] , 0 );
				}

				return DeserializeArray( manager, options, source, destination, includeRules );
			}
			else
			{
				if( destination == null )
				{
					destination = Activator.CreateInstance( Instructions.TypeBase );
				}

				return destination;
			}
		}

		private object DeserializeArray( DynamicCollection manager, JsonDeserializerOptions options, ICollection source, object destination, DataEnumerationRules rules )
		{
			var collectionItemType = new JsonDeserializer( SerializationMap.Generate(manager.GenericArguments[0] ) );

			foreach ( var entry in source )
			{
				var item = DeserializeCollectionItem( entry, collectionItemType, rules, options );
				destination = manager.AppendToArray( destination, item );
			}

			return destination;
		}

		private object DeserializeCollection( DynamicCollection manager, JsonDeserializerOptions options, ICollection source, object destination, DataEnumerationRules rules )
		{
			// Only a single generic argument gives an item type, so List<int> yields int, while a
			// non-generic list has no item type and keeps raw entries unless a declared type
			// applies.
			var baseType = manager.GenericArguments.Length == 1 ? manager.GenericArguments[0] : null;

			JsonDeserializer itemType = null;

			if ( baseType != null )
			{
				itemType = new JsonDeserializer( SerializationMap.Generate( baseType ) );
			}

			foreach ( var entry in source )
			{
				var item = DeserializeCollectionItem( entry, itemType, rules, options );
				manager.Add( destination, item );
			}

			return destination;
		}

		/// <summary>
		/// A null entry becomes null, or the default when the item type is a value type. Other
		/// entries are converted with derived types allowed and ThrowOnUnknown off, so one bad item
		/// yields null or a default instead of aborting the whole collection.
		/// </summary>
		private object DeserializeCollectionItem( object entry, JsonDeserializer baseType, DataEnumerationRules rules, JsonDeserializerOptions options )
		{
			if( entry == null )
			{
				if( baseType == null || !baseType.Instructions.TypeDetail.IsValueType )
					return null;
				else
					return Activator.CreateInstance( baseType.Instructions.TypeBase );
			}

			var copy = options.Copy();
			copy.AllowDerivedTypes = true;
			copy.ThrowOnUnknown = false;

			var dict = entry as IDictionary;
			// A type declared in the entry and resolved through the rules takes priority over the
			// collection's item type.
			var declaredType = CheckDeclaredType( baseType, dict, rules );

			// determine if this wants to be a different type...
			if( declaredType != null )
			{
				var typed = new JsonDeserializer(SerializationMap.Generate( declaredType ));
				return typed.DeserializeFromObject( entry, copy );
			}
			else if ( baseType != null )
			{
				return baseType.DeserializeFromObject( entry, copy );
			}
			else
			{
				return entry;
			}
		}

		/// <summary>
		/// Returns a type only when rules exist, the entry is a dictionary and its discriminator
		/// value is a string that parses into a name and namespace that the rules can resolve.
		/// </summary>
		private Type CheckDeclaredType( JsonDeserializer baseType, IDictionary dictionary, DataEnumerationRules rules )
		{
			string typeField;
			
			// The discriminator key comes from the item type's map, falling back to "$type" as in
			// TryDerivedType.
			typeField = baseType != null && !String.IsNullOrWhiteSpace( baseType.Instructions.TypeField ) ? 
							baseType.Instructions.TypeField : "$type";

			if (rules == null || dictionary == null || !dictionary.Contains(typeField) )
			{
				return null;
			}

			var declared = dictionary[ typeField ];
			if ( !( declared is String ) ) return null;

			var declaredName = SerializationName.ParseFullName( (string)declared );
			if ( declaredName == null ) return null;

			return rules.LookupType( declaredName.Name, declaredName.Namespace );
		}

		private object CreateInstance()
		{
			return Activator.CreateInstance( Instructions.TypeBase );
		}

		private object DeserializeDictionary( IDictionary dictionary, JsonDeserializerOptions options, object destination = null )
		{
			// The found set is case-insensitive, so a member named "Id" also stops a leftover "id"
			// key from being added as a dictionary entry.
			var found = new HashSet<string>(options.SkipKeys, StringComparer.OrdinalIgnoreCase);

			// try for properties first...
			for ( int index = 0; index < Instructions.Attributes.Count; index++ )
			{
				var attr = Instructions.Attributes[index];
				if ( dictionary.Contains(attr.Name) && 
					 TryDeserializeAttribute( Instructions.Attributes[index], options, dictionary[attr.Name], ref destination) )
				{
					found.Add( attr.Name );
				}
			}

			for ( int index = 0; index < Instructions.Properties.Count; index++ )
			{
				var prop = Instructions.Properties[index];
				if ( dictionary.Contains( prop.Name ) &&
					 TryDeserializeProperty( Instructions.Properties[index], options, dictionary[ prop.Name ], ref destination ) )
				{
					found.Add( prop.Name );
				}
			}

			for( int index = 0; index < Instructions.Lists.Count; index++ )
			{
				var list = Instructions.Lists[index];
				if( dictionary.Contains( list.Name) &&
					TryDeserializeList( Instructions.Lists[index], options, dictionary[ list.Name ], ref destination  ) )
				{
					found.Add( list.Name );
				}
			}

			if( Instructions.Text != null && 
				dictionary.Contains( Instructions.Text.Name ) &&
				TryDeserializeAttribute( Instructions.Text, options, dictionary[Instructions.Text.Name], ref destination ) )
			{
				found.Add( Instructions.Text.Name );
			}

			// check for items as $values
			var itemsKey = !String.IsNullOrWhiteSpace( Instructions.ItemsField ) ? Instructions.ItemsField : "$values";

			if( !found.Contains( itemsKey ) && dictionary.Contains( itemsKey ) )
			{
				var items = dictionary[itemsKey] as ICollection;

				if( PopulateItems( ref destination, items, options ) )
				{
					found.Add( itemsKey );
				}
			}

			// Whatever keys are still unclaimed go to dictionary entries, which matters only when
			// the target type is a dictionary.
			PopulateDictionaryEntries( dictionary, ref destination, found, options );

			return destination;
		}

		/// <summary>
		/// A dictionary is refused here because it is an ICollection of pairs, not a list of items.
		/// </summary>
		private bool PopulateItems( ref object destination, ICollection source, JsonDeserializerOptions options )
		{
			if( source == null || source is IDictionary )
			{
				return false;
			}

			// The collection manager is taken from the existing destination's runtime type when
			// one exists, so a more derived instance keeps its own add behaviour.
			var collectionManager = DynamicCollection.Get( destination != null ? destination.GetType() : Instructions.TypeBase );
			if( !collectionManager.ImplementsAdd )
			{
				return false;
			}
			else
			{
				if( destination == null )
				{
					destination = CreateInstance();
				}

				DeserializeCollection( collectionManager, options, source, destination, Instructions.Enumeration );
				return true;
			}
		}


		/// <summary>
		/// Returns at once unless the target type is a dictionary. Keys and values are converted
		/// through their generic argument types, except that object arguments leave the raw value
		/// untouched. For example, Dictionary&lt;string,int&gt; converts key "a" as string and
		/// value 5 as int.
		/// </summary>
		private void PopulateDictionaryEntries( IDictionary dictionary, ref object destination, HashSet<string> found, JsonDeserializerOptions options )
		{
			var dictionaryManager = DynamicCollection.Get( Instructions.TypeBase );
			if( !dictionaryManager.IsDictionary )
			{
				return;
			}

			// for safety we aren't using generic arguments if they are object...
			var keyType = dictionaryManager.GenericArguments.Length == 0 ? null : dictionaryManager.GenericArguments[0];
			var valueType = dictionaryManager.GenericArguments.Length < 2 ? null : dictionaryManager.GenericArguments[1];

			JsonDeserializer keyDeserializer = null;
			JsonDeserializer valueDeserializer = null;

			if( dictionaryManager.GenericArguments.Length > 0 && dictionaryManager.GenericArguments[0] != typeof( Object ) )
			{
				keyDeserializer = new JsonDeserializer( SerializationMap.Generate( dictionaryManager.GenericArguments[0] ) );
			}

			if( dictionaryManager.GenericArguments.Length > 1 && dictionaryManager.GenericArguments[1] != typeof( Object ) )
			{
				valueDeserializer = new JsonDeserializer( SerializationMap.Generate( dictionaryManager.GenericArguments[1] ) );
			}

			var valueOptions = options.Copy();
			valueOptions.AllowDerivedTypes = true;
			valueOptions.ThrowOnUnknown = false;

			foreach ( var entry in dictionary.Keys )
			{
				// Null keys are skipped, and found keys are skipped so member values are not
				// duplicated as entries.
				if ( entry == null ) continue;

				var key = entry.ToString();
				if (found.Contains(key))
				{
					continue;
				}

				var val = dictionary[entry];

				var keyData = keyDeserializer != null ? keyDeserializer.DeserializeFromObject( entry, valueOptions ) : entry;
				var valueData = valueDeserializer != null ? valueDeserializer.DeserializeFromObject( val, valueOptions ) : val;

				if ( destination == null )
				{
					// The destination is created lazily, so a dictionary with no leftover entries
					// does not create an instance here.
					destination = CreateInstance();
				}

				dictionaryManager.Add( destination, keyData, valueData );
			}
		}

		/// <summary>
		/// Only scalars are accepted, through TryDeserializeCast. A JSON null writes null to the
		/// member. A failed cast returns false, so the key stays unfound and may end up as a
		/// dictionary entry.
		/// </summary>
		private bool TryDeserializeAttribute( DataBaseMap attr, JsonDeserializerOptions options, object source, ref object destination )
		{
			if ( !CanSetValue( attr, options ) )
			{
				return false;
			}

			if( source == null )
			{
				if( destination == null )
				{
					destination = CreateInstance();
				}

				SetValue( attr, options, destination, null );
				return true;
			}

			var op = new JsonDeserializer( SerializationMap.Generate( attr.Accessor.ArgumentType ) );
			object data;
			if ( op.TryDeserializeCast( source, out data) )
			{
				if (destination == null)
				{
					destination = CreateInstance();
				}

				SetValue( attr, options, destination, data );
				return true;
			}

			return false;
		}

		private bool TryDeserializeProperty( DataPropertyMap prop, JsonDeserializerOptions options, object source, ref object destination )
		{
			// Uses the property's own enumeration rules for any collection it holds.
			return TryDeserializeProperty( prop, options, prop.Enumeration, source, ref destination );
		}

		private bool TryDeserializeProperty( DataBaseMap prop, JsonDeserializerOptions options, DataEnumerationRules rules, object source, ref object destination )
		{
			if( destination == null )
			{
				destination = CreateInstance();
			}

			var dataType = prop.Accessor.ArgumentType;
			// The current value is read first so that a collection property can be filled in
			// place, even when it has no setter.
			var value = prop.Accessor.GetValue( destination, nonPublic: true );

			// check if we can write out...
			if( !CanSetValue( prop, options ) && value == null )
			{
				return false;
			}

			// if we're dealing with object, then allow derived types
			var valueOptions = options.Copy();
			valueOptions.AllowDerivedTypes = true;
			valueOptions.ThrowOnUnknown = false;

			var op = new JsonDeserializer( SerializationMap.Generate( dataType ) );

			// this takes into account reading an ICollection
			value = op.DeserializeFromObject( source, value, rules, valueOptions );

			// set the value...
			SetValue( prop, options, destination, value );

			// mark it taken
			return true;
		}

		/// <summary>
		/// Overridable hooks; subclasses can change write rules, and SetValue consults CanSetValue
		/// before every write.
		/// </summary>
		protected virtual bool CanSetValue( DataBaseMap prop, JsonDeserializerOptions options )
		{
			return prop.Accessor.CanWrite;
		}

		protected virtual void SetValue( DataBaseMap prop, JsonDeserializerOptions options, object destination, object value )
		{
			if( CanSetValue( prop, options ) )
			{
				prop.Accessor.SetValue( destination, value, nonPublic: true );
			}
		}

		/// <summary>
		/// List members always allow derived types and use the list's own TypeMaps as rules,
		/// ignoring any rules from the caller.
		/// </summary>
		private bool TryDeserializeList( DataListMap list, JsonDeserializerOptions options, object source, ref object destination )
		{
			var listInclude = new DataEnumerationRules();
			listInclude.AllowDerivedTypes = true;
			listInclude.TypeMaps = list.TypeMaps;

			return TryDeserializeProperty( list, options, listInclude, source, ref destination );
		}
	}
}
