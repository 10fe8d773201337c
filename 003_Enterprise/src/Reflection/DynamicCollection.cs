using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Collections;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Modifies a dynamic collection.
	/// </summary>
	public class DynamicCollection
	{
		/// <summary>
		/// Gets an instance of the dynamic collection 
		/// generator for the requested type.
		/// </summary>
		/// <param name="type">Type to get the dynamic collection generator for.</param>
		/// <returns>A dynamic collection generator.</returns>
		public static DynamicCollection Get( Type type )
		{
			return DynamicType.Get( type )
				.Collection;
		}

		private static TypeInfo _iEnumerable = typeof( IEnumerable ).GetTypeInfo();
		private static TypeInfo _iList = typeof( IList ).GetTypeInfo();
		private static TypeInfo _iListGeneric = typeof( IList<> ).GetTypeInfo();
		private static TypeInfo _iDictionary = typeof( IDictionary ).GetTypeInfo();
		private static TypeInfo _iDictionaryGeneric = typeof( IDictionary<,> ).GetTypeInfo();
		private static TypeInfo _iSetGeneric = typeof( ISet<> ).GetTypeInfo();
		private static TypeInfo _iCollectionGeneric = typeof( ICollection<> ).GetTypeInfo();

		private AddItemDelegate _addItem = null;
		private AddSetItemDelegate _addSetItem = null;
		private AddDictionaryItemDelegate _addDictionary = null;

		internal DynamicCollection( Type info )
		{
			this.TypeBase = info;
			this.TypeDetail = info.GetTypeInfo();
			// The style must be known before choosing which add delegate to build, as each builder
			// reads GenericArguments set here.
			DetermineCollectionType();

			//Generate a simple delegate to add items to the collection, if generic.
			if ( Style == CollectionStyle.GenericList || Style == CollectionStyle.GenericCollection )
			{
				_addItem = EmitAddListItem();
			}
			else if ( Style == CollectionStyle.GenericSet )
			{
				_addSetItem = EmitAddSetItem();
			}
			else if ( Style == CollectionStyle.GenericDictionary )
			{
				_addDictionary = EmitAddDictionaryItem();
			}
		}

		/// <summary>
		/// The base type information from which this factory was created.
		/// </summary>
		public Type TypeBase { get; private set; }

		/// <summary>
		/// Contains additional information about the base type.
		/// </summary>
		public TypeInfo TypeDetail { get; private set; }

		/// <summary>
		/// Gets the collection style based off the generic type
		/// arguments.
		/// </summary>
		public CollectionStyle Style { get; private set; }

		/// <summary>
		/// Gets the set of generic arguments represented as
		/// the type arguments used in a generic collection.
		/// </summary>
		public Type[] GenericArguments { get; private set; }

		/// <summary>
		/// Gets if the type passed in to this as a value source
		/// is considered to be an array.
		/// </summary>
		public bool IsArray { get { return Style == CollectionStyle.Array; } }

		/// <summary>
		/// Gets if the value source is a generic collection - not list.
		/// </summary>
		public bool IsCollection { get { return Style == CollectionStyle.GenericCollection; } }

		/// <summary>
		/// Gets if the value source is a list.
		/// </summary>
		public bool IsList
		{
			get
			{
				return Style == CollectionStyle.List
					|| Style == CollectionStyle.GenericList;
			}
		}

		/// <summary>
		/// Gets if the value source is a generic set.
		/// </summary>
		public bool IsSet { get { return Style == CollectionStyle.GenericSet; } }

		/// <summary>
		/// Gets if the value source is a dictionary.
		/// </summary>
		public bool IsDictionary
		{
			get
			{
				return Style == CollectionStyle.Dictionary
					|| Style == CollectionStyle.GenericDictionary;
			}
		}

		/// <summary>
		/// Gets if the [Add] method is implemented.
		/// </summary>
		public bool ImplementsAdd
		{
			get { return IsList || IsCollection || IsSet; }
		}

		/// <summary>
		/// Appends an item to the end of an array. This will
		/// return a new array, so Array sources must be set
		/// after adding items to them.
		/// </summary>
		/// <param name="array">The collection to expand.</param>
		/// <param name="item">Item to append to the array.</param>
		/// <returns>A copy of the provided array with the item appended to it.</returns>
		public Array AppendToArray( object array, object item )
		{
			if ( Style != CollectionStyle.Array )
				throw new InvalidCastException();

			//If the array is null, a new array holding only the item is created.
			if ( array == null )
			{
				// GenericArguments[0] is the array's element type, so a null source becomes a
				// one-element array of that type.
				Array single = Array.CreateInstance( GenericArguments[ 0 ], 1 );
				single.SetValue( item, 0 );
				return single;
			}

			Array arr = ( Array )array;
			// Arrays cannot grow, so every append copies into a new array of length plus one;
			// appending n items one by one costs O(n²) copies.
			Array result = Array.CreateInstance( GenericArguments[ 0 ], arr.Length + 1 );
			Array.Copy( arr, result, arr.Length );
			// SetValue throws if the item is not assignable to the element type; nothing converts
			// it first.
			result.SetValue( item, arr.Length );
			return result;
		}

		/// <summary>
		/// Adds an item to a collection object. If the collection object
		/// cannot be modified with an add call, this will throw an exception.
		/// </summary>
		/// <param name="collection">The collection source to modify, if supported.</param>
		/// <param name="item">The item to add to the collection.</param>
		public void Add( object collection, object item )
		{
			if ( Style == CollectionStyle.List )
			{
				( ( IList )collection ).Add( item );
			}
			else
			{
				if ( Style == CollectionStyle.GenericList
					|| Style == CollectionStyle.GenericCollection )
				{
					if ( _addItem != null )
					{
						_addItem( collection, item );
					}
					else
					{
						throw new InvalidCastException();
					}
				}
				else
				{
					if ( Style == CollectionStyle.GenericSet )
					{
						if ( _addSetItem != null )
						{
							_addSetItem( collection, item );
						}
						else
						{
							throw new InvalidCastException();
						}
					}
					else
						throw new InvalidCastException();
				}
			}
		}

		/// <summary>
		/// Adds an key/value pair to a dictionary collection object. If the collection object
		/// cannot be modified with an add call, this will throw an exception.
		/// </summary>
		/// <param name="dictionary">The dictionary collection source to modify.</param>
		/// <param name="key">The dictionary item key to use.</param>
		/// <param name="value">The value to apply for the key provided.</param>
		public void Add( object dictionary, object key, object value )
		{
			if ( Style == CollectionStyle.Dictionary )
			{
				( ( IDictionary )dictionary ).Add( key, value );
			}
			else if ( Style == CollectionStyle.GenericDictionary )
			{
				// No null check here because the constructor always builds this delegate for the
				// generic-dictionary style unless Add(key, value) was not found, in which case the
				// call throws NullReferenceException.
				_addDictionary( dictionary, key, value );
			}
			else
				throw new InvalidCastException();
		}

		/// <summary>
		/// Represents an override to calling the add method directly.
		/// </summary>
		public delegate void AddItemDelegate( object collection, object item );

		/// <summary>
		/// Represents an override to calling the add method directly.
		/// </summary>
		public delegate bool AddSetItemDelegate( object collection, object item );

		/// <summary>
		/// Represents an override to calling the add method directly.
		/// </summary>
		public delegate void AddDictionaryItemDelegate( object collection, object key, object value );

		// <summary>
		// Determines the collection type.
		// </summary>
		private void DetermineCollectionType()
		{
			Style = CollectionStyle.None;

			//If the type is a generic type, it does not
			//contain explicit type definitions.
			if ( TypeDetail.IsGenericTypeDefinition || TypeDetail.ContainsGenericParameters )
			{
				//No type information, default to None.
				return;
			}

			//Check to see if it is an array first and the base type
			//object is an array. This also implies that it is enumerable
			//so we do not need to check for enumerables before arrays.
			if ( TypeBase.IsArray )
			{
				Style = CollectionStyle.Array;
				GenericArguments = new Type[] { TypeBase.GetElementType() };
				return;
			}

			//Determine if the style is anything but array and the type does
			//not support the Enumerable interface.
			if ( !_iEnumerable.IsAssignableFrom( this.TypeDetail ) )
			{
				return;
			}

			//First scan through supported interfaces to see
			//if it supports a generic collection in some order.
			foreach ( Type implType in TypeDetail.ImplementedInterfaces )
			{
				Type[] typeArgs = implType.GenericTypeArguments;
				if ( typeArgs.Length == 1 )
				{
					TypeInfo info = implType.GetGenericTypeDefinition().GetTypeInfo();

					// IsSet, IsDictionary and IsList read the Style being built in this loop, so
					// they reflect interfaces already seen.
					if ( _iCollectionGeneric.IsAssignableFrom( info ) &&
						!IsSet && !IsDictionary && !IsList )
					{
						Style = CollectionStyle.GenericCollection;
						GenericArguments = typeArgs;
					}

					if ( _iListGeneric.IsAssignableFrom( info ) &&
						!IsSet && !IsDictionary )
					{
						Style = CollectionStyle.GenericList;
						GenericArguments = typeArgs;
					}

					// A set ends the scan because ISet<T> also implies ICollection<T> and must not
					// be downgraded.
					if ( _iSetGeneric.IsAssignableFrom( info ) )
					{
						Style = CollectionStyle.GenericSet;
						GenericArguments = typeArgs;
						break;
					}
				}

				if ( typeArgs.Length == 2 )
				{
					TypeInfo info = implType.GetGenericTypeDefinition().GetTypeInfo();

					// IDictionary<K,V> is checked only for two type arguments; breaking keeps it
					// from being replaced by a later match.
					if ( _iDictionaryGeneric.IsAssignableFrom( info ) )
					{
						Style = CollectionStyle.GenericDictionary;
						GenericArguments = typeArgs;
						break;
					}
				}
			}

			//If there's no style by now, try to find a common interface.
			if ( Style == CollectionStyle.None )
			{
				if ( _iList.IsAssignableFrom( TypeDetail ) )
				{
					Style = CollectionStyle.List;
					GenericArguments = new Type[] { typeof( object ) };
				}
				else if ( _iDictionary.IsAssignableFrom( TypeDetail ) )
				{
					Style = CollectionStyle.Dictionary;
					GenericArguments = new Type[] { typeof( object ), typeof( object ) };
				}
			}
		}

		/// <summary>
		/// Provides a method for adding an unknown type
		/// to a generic list type.
		/// </summary>
		/// <returns>A delegate for inserting into the list.</returns>
		private AddItemDelegate EmitAddListItem()
		{
			if ( GenericArguments == null )
				return null;

			if ( GenericArguments.Length != 1 )
				return null;

			// GetMethod returns null if the type has no public Add with exactly this parameter
			// list, leaving the delegate null and Add to throw InvalidCastException.
			MethodInfo addWith = TypeDetail.GetMethod( 
				"Add", GenericArguments );

			if ( addWith == null )
				return null;

			return delegate ( object collection, object item )
			{
				addWith.Invoke( collection, new object[] { item } );
			};
		}

		/// <summary>
		/// Provides a method for adding an unknown type
		/// to a generic set type.
		/// </summary>
		/// <returns>A delegate for inserting into the set.</returns>
		private AddSetItemDelegate EmitAddSetItem()
		{
			if ( GenericArguments == null )
				return null;

			if ( GenericArguments.Length != 1 )
				return null;

			MethodInfo addWith = TypeDetail.GetMethod( 
				"Add", new Type[] { GenericArguments[ 0 ] } );

			if ( addWith == null )
				return null;

			return delegate ( object collection, object item )
			{
				// The set delegate returns Add's bool, which is false for a duplicate item; Add
				// above discards it, so duplicates are ignored silently.
				return ( bool )addWith.Invoke( collection, new object[] { item } );
			};
		}

		/// <summary>
		/// Provides a method for adding an unknown type
		/// to a generic dictionary.
		/// </summary>
		/// <returns>A delegate for inserting into the dictionary.</returns>
		private AddDictionaryItemDelegate EmitAddDictionaryItem()
		{
			if ( GenericArguments == null )
				return null;

			if ( GenericArguments.Length != 2 )
				return null;

			MethodInfo addWith = TypeDetail.GetMethod( 
				"Add", GenericArguments );

			if ( addWith == null )
				return null;

			return delegate ( object collection, object key, object value )
			{
				addWith.Invoke( collection, new object[] { key, value } );
			};
		}
	}
}
