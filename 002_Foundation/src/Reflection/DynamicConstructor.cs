using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Foundation.Reflection
{
	/// <summary>
	/// Wraps a compiled delegate for a type's parameterless constructor; instances come from
	/// DynamicType, which creates one per cached type.
	/// </summary>
	public class DynamicConstructor
	{
		public static DynamicConstructor Get(Type type)
		{
			var dynamicType = DynamicType.Get(type);
			// Returns null only if DynamicType.Get returns null; a null type makes DynamicType.Get
			// throw instead.
			return dynamicType == null ? null : dynamicType.Constructor;
		}

		// Shouldn't have to worry about thread-locking here because the parent which created this object instance already did
		internal DynamicConstructor(Type info)
		{
			this.TypeInfo = info;
			this.DefaultConstructor = BuildDefaultConstructor(info);
		}

		/// <summary>
		/// Gets the type represented by this dynamic helper instance.
		/// </summary>
		public Type TypeInfo { get; private set; }
		/// <summary>
		/// Gets a pre-compiled accessor to the type's default constructor or null if a default constructor doesn't exist.
		/// </summary>
		public NewObjectDelegate DefaultConstructor { get; private set; }
		/// <summary>
		/// Invokes the default constructor method or returns null if no default constructor was found.
		/// </summary>
		public object CreateInstance()
		{
			// A null result means no constructor and no default value could be built, which only
			// happens for reference types without a parameterless constructor.
			return this.DefaultConstructor == null ? null : this.DefaultConstructor();
		}

		/// <summary>
		/// With nonPublic true, private and protected parameterless constructors are also used.
		/// Value types without one get a delegate returning a boxed default(T); reference types get
		/// null.
		/// </summary>
		public static NewObjectDelegate BuildDefaultConstructor(Type context, bool nonPublic = true)
		{
			var constructor = GetParameterlessConstructor(context, nonPublic);
			if (constructor == null)
			{
				// if it's a value type:
				// define a function to pass back default(T)
				return context.IsValueType ? BuildDefaultValue(context) : null;
			}
			// we have a constructor so... define a new emitted method we can operate on
			var method = new DynamicMethod(">_<defaultConstructor_" + Guid.NewGuid().ToString().Replace("-", ""), typeof(object), new Type[] { }, DynamicType.Module, true);
			var il = method.GetILGenerator();
			// Newobj leaves the new value type on the stack unboxed, so it must be boxed to match
			// the object return type.
			il.Emit(OpCodes.Newobj, constructor);
			if (context.IsValueType)
				il.Emit(OpCodes.Box, context);
			il.Emit(OpCodes.Ret);

			return (NewObjectDelegate)method.CreateDelegate(typeof(NewObjectDelegate));
		}

		/// <summary>
		/// Returns the first instance constructor with zero parameters, or null; static
		/// constructors are never matched because Static is not in the flags.
		/// </summary>
		public static ConstructorInfo GetParameterlessConstructor(Type context, bool nonPublic = true)
		{
			foreach (var item in context.GetConstructors(nonPublic ? (BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) : (BindingFlags.Instance | BindingFlags.Public)))
			{
				// make sure this one has no parameters
				if (item.GetParameters().Length == 0)
				{
					return item;
				}
			}
			return null;
		}

		public static NewObjectDelegate BuildDefaultValue(Type context)
		{
			// The Guid suffix keeps each emitted method name unique, so repeated builds for the
			// same type never share a name.
			var method = new DynamicMethod(">_<defaultValue_" + Guid.NewGuid().ToString().Replace("-", ""), typeof(object), new Type[] { }, DynamicType.Module);
			var il = method.GetILGenerator();
			var local = il.DeclareLocal(context);
			// Initobj needs an address, so the local is loaded by reference, zeroed, then reloaded
			// by value for boxing.
			il.Emit(OpCodes.Ldloca, local);
			il.Emit(OpCodes.Initobj, context);
			il.Emit(OpCodes.Ldloc, local);
			il.Emit(OpCodes.Box, context);
			il.Emit(OpCodes.Ret);

			// can just use InvokeMember(...) but this is faster
			return (NewObjectDelegate)method.CreateDelegate(typeof(NewObjectDelegate));
		}
	}
}
