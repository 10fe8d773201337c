using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Foundation.Reflection
{
	/// <summary>
	/// Handles creating collections dynamically based on the type gathered from a property.
	/// </summary>
	public class DynamicCollection
	{
		#region Static Members
		private static Type _iEnumerable = typeof(System.Collections.IEnumerable);
		private static Type _iList = typeof(System.Collections.IList);
		private static Type _iListGeneric = typeof(IList<>);
		private static Type _iReadOnlyList = typeof(System.Collections.Generic.IReadOnlyList<>);
		private static Type _iDictionary = typeof(System.Collections.IDictionary);
		private static Type _iDictionaryGeneric = typeof(IDictionary<,>);
		private static Type _iSetGeneric = typeof(System.Collections.Generic.ISet<>);
		private static Type _iCollectionGeneric = typeof(ICollection<>);
		private static Type _iReadOnlyCollection = typeof(IReadOnlyCollection<>);

		/// <summary>
		/// Gets a cached, dynamically generated instance.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static DynamicCollection Get(Type type)
		{
			return DynamicType.Get(type).Collection;
		}
		#endregion
		#region Fields
		#endregion
		#region Properties
		/// <summary>
		/// Gets the type information used to declare this instance.
		/// </summary>
		public Type TypeInfo { get; private set; }
		/// <summary>
		/// Gets the style of collection that was detected as available.
		/// </summary>
		public CollectionStyle Style { get; private set; }
		/// <summary>
		/// Gets the types used to satisfy generic arguments of the style type.
		/// </summary>
		public Type[] GenericArguments { get; private set; }
		/// <summary>
		/// Gets boolean value identifying if this instance is an array.
		/// </summary>
		public bool IsArray { get { return Style == CollectionStyle.Array; } }
		/// <summary>
		/// Gets boolean value identifying if this instance is a collection.
		/// </summary>
		public bool IsCollection { get { return Style == CollectionStyle.GenericCollection; } }
		/// <summary>
		/// Gets boolean value identifying if this instance is a list.
		/// </summary>
		public bool IsList { get { return Style == CollectionStyle.List || Style == CollectionStyle.GenericList; } }
		/// <summary>
		/// Gets boolean value identifying if this instance is a set.
		/// </summary>
		public bool IsSet { get { return Style == CollectionStyle.GenericSet; } }
		/// <summary>
		/// Gets boolean value identifying if this instance is a dictionary.
		/// </summary>
		public bool IsDictionary { get { return Style == CollectionStyle.Dictionary || Style == CollectionStyle.GenericDictionary; } }
		/// <summary>
		/// Gets boolean value identifying if this instance supports adding a single collection element.
		/// </summary>
		public bool ImplementsAdd { get { return IsList || IsCollection || IsSet; } }
		/// <summary>
		/// Gets the generated method that will add a collection element to this instance.
		/// </summary>
		public AddCollectionItemDelegate CollectionAdd { get; private set; }
		/// <summary>
		/// Gets the generated method that will add a dictionary element to this instance.
		/// </summary>
		public AddDictionaryItemDelegate DictionaryAdd { get; private set; }
		#endregion
		#region Constructor
		/// <summary>
		/// Creates a new instance for dynamic collection manipulation.
		/// </summary>
		/// <param name="info">The type constructed for building this type.</param>
		internal DynamicCollection(Type info)
		{
			TypeInfo = info;
			DetermineCollectionType();
			CollectionAdd = SetupCollectionDelegate();
			DictionaryAdd = SetupDictionaryDelegate();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Generates a copy of the array with the provided object as the next item in the collection.
		/// </summary>
		/// <param name="array">The prior array to copy.</param>
		/// <param name="item">The item to add to the new array.</param>
		/// <returns></returns>
		public Array AppendToArray(object array, object item)
		{
			if (Style != CollectionStyle.Array)
			{
				throw new InvalidCastException();
			}
			if (array == null)
			{
				// A null array is treated as empty, so the first append gives a single-element
				// array of the element type.
				Array result = Array.CreateInstance(GenericArguments[0], 1);
				result.SetValue(item, 0);
				return result;
			}
			Array existing = (Array)array;
			// Arrays are fixed size, so each append copies into a new array one longer; callers
			// must store the returned array, as the input is not changed.
			Array clone = Array.CreateInstance(GenericArguments[0], existing.Length + 1);
			Array.Copy(existing, clone, existing.Length);
			clone.SetValue(item, existing.Length);
			return clone;
		}
		/// <summary>
		/// Adds a value to a collection/list/set.
		/// </summary>
		/// <param name="collection">The instance to invoke add on.</param>
		/// <param name="item">The item to add to the collection.</param>
		public void Add(object collection, object item)
		{
			CollectionAdd(collection, item);
		}
		/// <summary>
		/// Adds a value to a dictionary.
		/// </summary>
		/// <param name="dictionary">The instance to invoke add on.</param>
		/// <param name="key">The key to reference the value with in the dictionary.</param>
		/// <param name="value">The value to store.</param>
		public void Add(object dictionary, object key, object value)
		{
			DictionaryAdd(dictionary, key, value);
		}
		/// <summary>
		/// Identifies the collection type if the type represents a collection.
		/// </summary>
		private void DetermineCollectionType()
		{
			Type implements = TypeInfo;
			Style = CollectionStyle.None;
			// Open generic types cannot be instantiated or called, so they are left as None.
			if (TypeInfo.IsGenericTypeDefinition || TypeInfo.ContainsGenericParameters)
			{
				return;
			}
			if (TypeInfo.IsArray)
			{
				Style = CollectionStyle.Array;
				GenericArguments = new Type[] { TypeInfo.GetElementType() };
				return;
			}
			if (!_iEnumerable.IsAssignableFrom(implements))
			{
				return;
			}
			// Interfaces are scanned in the order reflection returns them, and a later match can
			// overwrite an earlier one: a set or generic dictionary ends the scan, a list
			// overrides a collection, and a collection never overrides a list, set or dictionary.
			foreach (Type tInterface in TypeInfo.GetInterfaces())
			{
				Type[] genericArguments = tInterface.GetGenericArguments();
				if (genericArguments.Length == 1)
				{
					Type definition = tInterface.GetGenericTypeDefinition();
					// IReadOnlyList<> also counts as a collection here, so a read-only list type
					// can be classed as a list even though it may have no Add method;
					// BuildCollectionAdd then returns null.
					if (_iCollectionGeneric.IsAssignableFrom(definition) || _iReadOnlyList.IsAssignableFrom(definition))
					{
						if (!IsSet && !IsDictionary && !IsList)
						{
							Style = CollectionStyle.GenericCollection;
							GenericArguments = genericArguments;
						}
					}
					if (_iListGeneric.IsAssignableFrom(definition) || _iReadOnlyList.IsAssignableFrom(definition))
					{
						if (!IsSet && !IsDictionary)
						{
							Style = CollectionStyle.GenericList;
							GenericArguments = genericArguments;
						}
					}
					if (_iSetGeneric.IsAssignableFrom(definition))
					{
						Style = CollectionStyle.GenericSet;
						GenericArguments = genericArguments;
						break;
					}
					continue;
				}
				else if (genericArguments.Length == 2)
				{
					Type tGenDefinition = tInterface.GetGenericTypeDefinition();
					if (_iDictionaryGeneric.IsAssignableFrom(tGenDefinition))
					{
						Style = CollectionStyle.GenericDictionary;
						GenericArguments = genericArguments;
						break;
					}
				}
			}
			// Non-generic IList and IDictionary are checked only when no generic interface
			// matched, so List<T> stays GenericList rather than List.
			if (Style != CollectionStyle.None)
			{
				return;
			}
			// Tests for an non-generic implementation
			if (_iList.IsAssignableFrom(implements))
			{
				Style = CollectionStyle.List;
				// Non-generic styles use object for their element types, so AppendToArray-style
				// helpers and callers see object.
				GenericArguments = new Type[] { typeof(object) };
				return;
			}
			if (_iDictionary.IsAssignableFrom(implements))
			{
				Style = CollectionStyle.Dictionary;
				GenericArguments = new Type[] { typeof(object), typeof(object) };
				return;
			}
		}

		private AddCollectionItemDelegate SetupCollectionDelegate()
		{
			if (Style == CollectionStyle.List)
			{
				// Non-generic lists use IList.Add directly, so no IL needs to be emitted.
				return new AddCollectionItemDelegate((collection, item) => ((System.Collections.IList)collection).Add(item));
			}
			if (ImplementsAdd)
			{
				return BuildCollectionAdd();
			}
			return null;
		}

		private AddCollectionItemDelegate BuildCollectionAdd()
		{
			if (GenericArguments == null || GenericArguments.Length != 1)
			{
				return null;
			}
			// Add is looked up by the exact element types on the concrete type; an explicit
			// interface implementation is not found, which leaves CollectionAdd null.
			MethodInfo addMethod = TypeInfo.GetMethod("Add", GenericArguments);
			if (addMethod == null)
			{
				return null;
			}
			DynamicMethod invoker = new DynamicMethod(">_<addCollectionItem_" + Guid.NewGuid().ToString(), null, new Type[] { typeof(object), typeof(object) }, DynamicType.Module);
			ILGenerator il = invoker.GetILGenerator();
			EmitHelper helper = new EmitHelper(il);

			il.Emit(OpCodes.Ldarg_0);
			helper.CastObject(TypeInfo); // Load the add provider and cast
			il.Emit(OpCodes.Ldarg_1);
			helper.CastObjectAndLoad(GenericArguments[0]); // Value to add.
			il.EmitCall(OpCodes.Callvirt, addMethod, null);
			if (addMethod.ReturnType != typeof(void))
			{
				// ISet<T>.Add returns bool, which must be popped so the stack is empty at Ret.
				il.Emit(OpCodes.Pop); // If there's a return type, pop it from the stack.
			}
			il.Emit(OpCodes.Ret);
			return (AddCollectionItemDelegate)invoker.CreateDelegate(typeof(AddCollectionItemDelegate));
		}

		private AddDictionaryItemDelegate SetupDictionaryDelegate()
		{
			if (Style == CollectionStyle.Dictionary)
			{
				return new AddDictionaryItemDelegate((collection, key, value) => ((System.Collections.IDictionary)collection).Add(key, value));
			}
			if (Style == CollectionStyle.GenericDictionary)
			{
				return BuildDictionaryAdd();
			}
			return null;
		}

		private AddDictionaryItemDelegate BuildDictionaryAdd()
		{
			if (GenericArguments == null || GenericArguments.Length != 2)
			{
				return null;
			}
			// Add is looked up by key and value types on the concrete type; a null result leaves
			// DictionaryAdd null and calls to Add(dictionary, key, value) then throw.
			MethodInfo addMethod = TypeInfo.GetMethod("Add", GenericArguments);
			if (addMethod == null)
			{
				return null;
			}
			DynamicMethod invoker = new DynamicMethod(">_<addDictionaryItem_" + Guid.NewGuid().ToString(), null, new Type[] { typeof(object), typeof(object), typeof(object) }, DynamicType.Module);
			ILGenerator il = invoker.GetILGenerator();
			EmitHelper helper = new EmitHelper(il);

			il.Emit(OpCodes.Ldarg_0);
			helper.CastObject(TypeInfo); // Load the add provider and cast
			il.Emit(OpCodes.Ldarg_1);
			helper.CastObjectAndLoad(GenericArguments[0]); // Key to the value being added.
			il.Emit(OpCodes.Ldarg_2);
			helper.CastObjectAndLoad(GenericArguments[1]); // Value to add.
			il.EmitCall(OpCodes.Callvirt, addMethod, null);
			if (addMethod.ReturnType != typeof(void))
			{
				il.Emit(OpCodes.Pop); // If there's a return type, pop it from the stack.
			}
			il.Emit(OpCodes.Ret);
			return (AddDictionaryItemDelegate)invoker.CreateDelegate(typeof(AddDictionaryItemDelegate));
		}
		#endregion
	}
}
