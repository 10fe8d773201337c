using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace Foundation.Reflection
{
	/// <summary>
	/// Represents a helper class around property and field members.
	/// </summary>
	public class DynamicProperty
	{
		/// <summary>
		/// Static members are included, so TryGet can find static properties and fields too.
		/// </summary>
		private static readonly BindingFlags _bindingFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Reads and writes both happen under the lock.
		/// </summary>
		private static Dictionary<MemberInfo, DynamicProperty> _cache = new Dictionary<MemberInfo, DynamicProperty>();

		public static bool TryGet(Type type, string name, out DynamicProperty result)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");

			var info = type;
			// Properties win over fields when both share a name.
			MemberInfo member = info.GetProperty(name, _bindingFlags);
			if (member == null) member = info.GetField(name, _bindingFlags);

			if (member == null)
			{
				result = null;
				return false;
			}

			result = DynamicProperty.Get(member);
			return true;
		}

		public static DynamicProperty Get(Type type, string name)
		{
			DynamicProperty result;
			if (!TryGet(type, name, out result))
				throw new ArgumentException(string.Format("No member with the name [{0}] exists on the type [{1}].", name, type.Name));
			return result;
		}

		public static DynamicProperty Get(MemberInfo member)
		{
			if (member == null) throw new ArgumentException("The provided object member must be for a property or field.");

			DynamicProperty result;
			// This read takes the lock too, because Dictionary is not safe for a
			// concurrent read and write.
			lock (_cache)
			{
				if (_cache.TryGetValue(member, out result))
					return result;
			}

			// If it's not in the cache, we lock.  Then check again just in case the cache was updated while we waited for the lock.  
			// If it's still not there, add it.
			if (!Monitor.TryEnter(_cache, 1000))
				throw new SynchronizationLockException();
			try
			{
				// Checks again under the lock so that two threads racing on the same member cannot
				// both add it, which would make Dictionary.Add throw on the duplicate key.
				if (!_cache.TryGetValue(member, out result))
				{
					result = new DynamicProperty(member);
					_cache.Add(member, result);
				}
				return result;
			}
			finally
			{
				Monitor.Exit(_cache);
			}
		}

		/// <summary>
		/// Builds the accessor delegates once; members that are neither a property nor a field
		/// throw.
		/// </summary>
		public DynamicProperty(MemberInfo info)
		{
			this.MemberInfo = info;
			if (info is PropertyInfo)
			{
				SetupProperty((PropertyInfo)info);
			}
			else if (info is FieldInfo)
			{
				SetupField((FieldInfo)info);
			}
			else
				throw new ArgumentException("The provided object member must be for a property or field.");
		}

		/// <summary>
		/// The reflection information describing this property or field.
		/// </summary>
		public MemberInfo MemberInfo { get; private set; }

		/// <summary>
		/// Gets the type of the value stored in this property or field.
		/// </summary>
		public Type ArgumentType { get; private set; }

		/// <summary>
		/// If true, this member can be accessed and its value can be read from outside of the scope of the type returned in the ArgumentType property.  For a field, this is equivalent to "IsPublic", for a property, this requires a public accessor.
		/// </summary>
		public bool CanRead { get; private set; }
		/// <summary>
		/// If true, than this field or property can be read from, but required code access to underscoped properties or fields.
		/// </summary>
		public bool CanReadPrivate { get; private set; }
		/// <summary>
		/// If true, this member can be set to new values from outside of the scope of the type described by the ArgumentType property.  For a field, this requires that the field is public, for a property this merely requires a public setter.
		/// </summary>
		public bool CanWrite { get; private set; }
		/// <summary>
		/// If true, this member can be written to, but requires code access to underscoped properties or fields.
		/// </summary>
		public bool CanWritePrivate { get; private set; }

		private GetPropertyFieldDelegate _quickGet;
		public GetPropertyFieldDelegate GetMethod { get { return _quickGet; } }
		private SetPropertyFieldDelegate _quickSet;
		public SetPropertyFieldDelegate SetMethod { get { return _quickSet; } }

		private void SetupProperty(PropertyInfo member)
		{
			this.ArgumentType = member.PropertyType;

			// Tries public accessors first. If one exists, CanRead or CanWrite is true; otherwise
			// a non-public delegate is built and only the Private flag reflects it.
			_quickGet = GetProperty(member, false);
			_quickSet = SetProperty(member, false);

			if (_quickGet != null)
				this.CanRead = this.CanReadPrivate = true;
			else
			{
				_quickGet = GetProperty(member, true);
				this.CanRead = false;
				this.CanReadPrivate = _quickGet != null;
			}

			if (_quickSet != null)
				this.CanWrite = this.CanWritePrivate = true;
			else
			{
				// CanWrite keeps its default of false on this path, so only CanWritePrivate
				// records a non-public setter.
				_quickSet = SetProperty(member, true);
				this.CanWritePrivate = _quickSet != null;
			}
		}

		private void SetupField(FieldInfo member)
		{
			this.ArgumentType = member.FieldType;

			// For fields, access is all-or-nothing for each visibility, so the same
			// public-then-private fallback decides all four flags.
			_quickGet = GetField(member, false);
			_quickSet = SetField(member, false);

			if (_quickGet != null)
				this.CanRead = this.CanReadPrivate = true;
			else
			{
				_quickGet = GetField(member, true);
				this.CanRead = false;
				this.CanReadPrivate = _quickGet != null;
			}

			if (_quickSet != null)
				this.CanWrite = this.CanWritePrivate = true;
			else
			{
				_quickSet = SetField(member, true);
				this.CanWritePrivate = _quickSet != null;
			}
		}

		public object GetValue(object graph, bool nonPublic = false)
		{
			// Public access always passes; non-public access passes only when the caller asks for
			// it and a private delegate exists.
			if (!this.CanRead && (!nonPublic || !this.CanReadPrivate))
				throw new ArgumentException("Unable to read the value for the specified member.");
			return _quickGet(graph);
		}

		public void SetValue(object graph, object value, bool nonPublic = false)
		{
			if (!this.CanWrite && (!nonPublic || !this.CanWritePrivate))
				throw new ArgumentException("Unable to write the value for the specified member.");

			// Converts the value first so that the emitted Castclass or Unbox gets the exact
			// member type. Null is passed through unchanged.
			if (value != null && DynamicCast.RequiresCasting(this.ArgumentType, value.GetType()))
				value = DynamicCast.OpenCast(value, this.ArgumentType);

			// A null value for a value-type member reaches Unbox in the emitted setter and fails
			// there.
			_quickSet(graph, value);
		}

		public static GetPropertyFieldDelegate GetPropertyOrField(MemberInfo member, bool nonPublic)
		{
			if (member is PropertyInfo)
				return GetProperty((PropertyInfo)member, nonPublic);
			if (member is FieldInfo)
				return GetField((FieldInfo)member, nonPublic);
			throw new ArgumentException("The provided object member must be for a property or field.");
		}

		/// <summary>
		/// Only instance members are searched here, unlike TryGet.
		/// </summary>
		public static GetPropertyFieldDelegate GetProperty(Type objectType, string name, bool nonPublic)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public;
			if (nonPublic)
				flags |= BindingFlags.NonPublic;

			var property = objectType.GetProperty(name, flags);
			if (property == null)
				throw new ArgumentException("The requested property was not found or is not public.");
			return GetProperty(property, nonPublic);
		}

		public static GetPropertyFieldDelegate GetProperty(PropertyInfo property, bool nonPublic)
		{
			if (property == null) throw new ArgumentNullException("property");
			// The getter is the only thing that decides accessibility; a null result means it
			// cannot be read at this visibility.
			var method = property.GetGetMethod(nonPublic);
			if (method == null) return null; // can't get it

			// The last argument skips visibility checks, so a non-public getter can be called from
			// the emitted code.
			var dm = new DynamicMethod(">_<getPropertyOrField_" + property.Name, typeof(object), new Type[] { typeof(object) }, DynamicType.Module, nonPublic);
			var il = dm.GetILGenerator();
			if (method.IsStatic)
				il.EmitCall(OpCodes.Call, property.GetGetMethod(nonPublic), null);
			else
			{
				//if instance, then we load the first argument (an object ref) unto the stack
				il.Emit(OpCodes.Ldarg_0);
				// Unbox gives the address of the boxed struct, which a struct instance method
				// needs as its this pointer.
				if (property.DeclaringType.IsValueType)
					// unbox it to type T, if necessary
					il.Emit(OpCodes.Unbox, property.DeclaringType);
				// and then call the method . . . passing in the object ref
				il.EmitCall(OpCodes.Callvirt, property.GetGetMethod(nonPublic), null);
			}
			// the value of the property is now the only thing sitting on the stack.
			if (property.PropertyType.IsValueType)
				il.Emit(OpCodes.Box, property.PropertyType);
			il.Emit(OpCodes.Ret);

			return (GetPropertyFieldDelegate)dm.CreateDelegate(typeof(GetPropertyFieldDelegate));
		}

		public static GetPropertyFieldDelegate GetField(Type objectType, string name, bool nonPublic)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public;
			if (nonPublic)
				flags |= BindingFlags.NonPublic;

			var field = objectType.GetField(name, flags);
			if (field == null)
				throw new ArgumentException("The requested field was not found or is not public.");
			return GetField(field, nonPublic);
		}

		public static GetPropertyFieldDelegate GetField(FieldInfo field, bool nonPublic)
		{
			if (field == null) throw new ArgumentNullException("field");
			// Fields have no accessor methods, so IsPublic alone decides whether a public-only
			// delegate can be built.
			if (!field.IsPublic && !nonPublic)
				return null;

			var dm = new DynamicMethod(">_<getPropertyOrField_" + field.Name, typeof(object), new Type[] { typeof(object) }, DynamicType.Module, nonPublic);
			var il = dm.GetILGenerator();

			// Static fields ignore the argument, so any object, including null, can be passed.
			if (!field.IsStatic)
			{
				il.Emit(OpCodes.Ldarg_0);
				//if instance, then we load the first argument (an object ref) unto the stack
				if (field.DeclaringType.IsValueType)
					// unbox it to type T, if necessary
					il.Emit(OpCodes.Unbox, field.DeclaringType);
			}
			//If it's value type: Now, we want to copy the field from the object on the top of the stack
			//If it's an object, then we reference the field in the object ref on the top of the stack
			il.Emit(field.IsStatic ? OpCodes.Ldsfld : OpCodes.Ldfld, field);
			// the value of the property is now the only thing sitting on the stack.
			if (field.FieldType.IsValueType)
				il.Emit(OpCodes.Box, field.FieldType);
			il.Emit(OpCodes.Ret);

			return (GetPropertyFieldDelegate)dm.CreateDelegate(typeof(GetPropertyFieldDelegate));
		}
		
		//////// SET METHODS

		public static SetPropertyFieldDelegate SetPropertyOrField(MemberInfo member, bool nonPublic)
		{
			if (member is PropertyInfo)
				return SetProperty((PropertyInfo)member, nonPublic);
			if (member is FieldInfo)
				return SetField((FieldInfo)member, nonPublic);
			throw new ArgumentException("The provided object member must be for a property or field.");
		}

		public static SetPropertyFieldDelegate SetProperty(Type objectType, string name, bool nonPublic)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public;
			if (nonPublic)
				flags |= BindingFlags.NonPublic;

			var property = objectType.GetProperty(name, flags);
			if (property == null)
				throw new ArgumentException("The requested property was not found or is not public.");
			return SetProperty(property, nonPublic);
		}

		public static SetPropertyFieldDelegate SetProperty(PropertyInfo property, bool nonPublic)
		{
			if (property == null) throw new ArgumentNullException("property");
			if (property.GetSetMethod(nonPublic) == null)
				return null;

			// The setter delegate returns void: it takes the target and the value, both as object.
			var dm = new DynamicMethod(">_<setPropertyOrField_" + property.Name, null, new Type[] { typeof(object), typeof(object) }, DynamicType.Module, nonPublic);
			var il = dm.GetILGenerator();

			// The target is loaded only for instance properties; static setters take no target.
			if (!property.GetSetMethod(nonPublic).IsStatic)
			{
				il.Emit(OpCodes.Ldarg_0);
				//if instance, then we load the first argument (an object ref) unto the stack
				if (property.DeclaringType.IsValueType)
					// unbox it to type T, if necessary
					il.Emit(OpCodes.Unbox, property.DeclaringType);
				else
					// for non-value types, we just cast it appropriately . . . mostly for type safety
					il.Emit(OpCodes.Castclass, property.DeclaringType);
			}
			// now we load the argument 1
			il.Emit(OpCodes.Ldarg_1);
			// Unbox followed by Ldobj copies the struct value out of its box; the setter takes the
			// value, not its address.
			if (property.PropertyType.IsValueType)
			{
				// unbox this too . . . 
				il.Emit(OpCodes.Unbox, property.PropertyType);
				//and silly, but you can load refs to value types unto the stack
				il.Emit(OpCodes.Ldobj, property.PropertyType);
			}
			else
				// for non-value types, we just cast it appropriately . . . mostly for type safety
				il.Emit(OpCodes.Castclass, property.PropertyType);

			// if we think we can, let's just call this with our setter method . . .
			il.EmitCall(property.GetSetMethod(nonPublic).IsStatic ? OpCodes.Call : OpCodes.Callvirt, property.GetSetMethod(nonPublic), null);
			il.Emit(OpCodes.Ret);

			return (SetPropertyFieldDelegate)dm.CreateDelegate(typeof(SetPropertyFieldDelegate));
		}

		public static SetPropertyFieldDelegate SetField(Type objectType, string name, bool nonPublic)
		{
			var flags = BindingFlags.Instance | BindingFlags.Public;
			if (nonPublic)
				flags |= BindingFlags.NonPublic;

			var field = objectType.GetField(name, flags);
			if (field == null)
				throw new ArgumentException("The requested field was not found or is not public.");
			return SetField(field, nonPublic);
		}

		public static SetPropertyFieldDelegate SetField(FieldInfo field, bool nonPublic)
		{
			if (field == null) throw new ArgumentNullException("field");
			if (!field.IsPublic && !nonPublic)
				return null;

			var dm = new DynamicMethod(">_<setPropertyOrField_" + field.Name, null, new Type[] { typeof(object), typeof(object) }, DynamicType.Module, nonPublic);
			var il = dm.GetILGenerator();

			il.Emit(OpCodes.Ldarg_0);
			//if instance, then we load the first argument (an object ref) unto the stack
			if (field.DeclaringType.IsValueType)
				// unbox it to type T, if necessary
				il.Emit(OpCodes.Unbox, field.DeclaringType);
			else
				// for non-value types, we just cast it appropriately . . . mostly for type safety
				il.Emit(OpCodes.Castclass, field.DeclaringType);
			// now we load the argument 1
			il.Emit(OpCodes.Ldarg_1);
			if (field.FieldType.IsValueType)
			{
				// unbox this too . . . 
				il.Emit(OpCodes.Unbox, field.FieldType);
				//and silly, but you can load refs to value types unto the stack
				il.Emit(OpCodes.Ldobj, field.FieldType);
			}
			else
				// for non-value types, we just cast it appropriately . . . mostly for type safety
				il.Emit(OpCodes.Castclass, field.FieldType);

			// Stfld is always used, even for static fields, so the delegate is emitted for
			// instance fields only.
			il.Emit(OpCodes.Stfld, field);
			il.Emit(OpCodes.Ret);

			return (SetPropertyFieldDelegate)dm.CreateDelegate(typeof(SetPropertyFieldDelegate));
		}
	}
}
