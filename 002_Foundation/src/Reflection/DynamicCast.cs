using Foundation;
using Foundation.Reflection.Primitives;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Foundation.Reflection
{
	/// <summary>
	/// Manages efficient dynamic casting from one type to another.
	/// </summary>
	public class DynamicCast : IDynamicCast, INullableDynamicCast
	{
		#region Static Members
		/// <summary>
		/// A type accessor for <seealso cref="Nullable{T}"/>.
		/// </summary>
		private static Type _nullableType = typeof(Nullable<>);
		/// <summary>
		/// A type accessor for <see cref="Optional{T}"/>.
		/// </summary>
		private static Type _optionalType = typeof(Optional<>);

		/// <summary>
		/// A reusable string dynamic caster. Used to prevent constant allocations for the caster.
		/// </summary>
		private static StringPrimitive _stringCaster = new StringPrimitive();

		/// <summary>
		/// Gets the <seealso cref="IDynamicCast"/> instance that can be reused for this <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> that casting will occur.</param>
		/// <returns></returns>
		public static IDynamicCast Get(Type type)
		{
			return DynamicType.Get(type).Casting;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the type that was defined when this instance was generated.
		/// </summary>
		public Type TypeInfo { get; private set; }
		/// <summary>
		/// Gets the type for the value if this instance is serving a nullable type.
		/// </summary>
		public Type NullableValueType { get; private set; }
		/// <summary>
		/// Gets an <see cref="IDynamicCast"/> instance for casting the nullable value type too.
		/// </summary>
		public IDynamicCast NullableValueCast { get; private set; }
		/// <summary>
		/// Gets whether this type represents a base primitive (int, string, etc).
		/// </summary>
		public bool IsPrimitive { get { return false; } }
		/// <summary>
		/// Gets whether the type can be parsed from a string.
		/// </summary>
		public bool IsParsable { get; private set; }
		#endregion
		#region Fields
		/// <summary>
		/// An internal, quickly accessible, storage for fast casts.
		/// </summary>
		private Dictionary<Type, CastObjectDelegate> _explicitCache = new Dictionary<Type, CastObjectDelegate>();
		/// <summary>
		/// An internal, quickly accessible, storage for fast casts.
		/// </summary>
		private Dictionary<Type, CastObjectDelegate> _implicitCache = new Dictionary<Type, CastObjectDelegate>();

		private ParseDelegate _parse;

		private ParseWithFormatDelegate _parseWithFormat;

		private ParseWithFormatProviderDelegate _parseWithFormatProvider;

		private ParseFullDelegate _parseFull;
		#endregion
		#region Delegates
		private delegate object ParseDelegate(string value);

		private delegate object ParseWithFormatProviderDelegate(string value, IFormatProvider provider);

		private delegate object ParseWithFormatDelegate(string value, string format);

		private delegate object ParseFullDelegate(string value, string format, IFormatProvider provider);
		#endregion
		#region Constructor
		/// <summary>
		/// Creates a new instance for fast dynamic type casting.
		/// </summary>
		/// <param name="info">The type information for this instance.</param>
		internal DynamicCast(Type info)
		{
			// Standard members.
			TypeInfo = info;
			// Each parser shape is looked up once here so later parses call a compiled delegate
			// instead of searching by reflection; a null delegate means the type has no public
			// static Parse or ParseExact with exactly that signature.
			_parse = GenerateParser<ParseDelegate>(new Type[] { typeof(string) }) as ParseDelegate;
			_parseWithFormat = GenerateParser<ParseWithFormatDelegate>(new Type[] { typeof(string), typeof(string) }) as ParseWithFormatDelegate;
			_parseWithFormatProvider = GenerateParser<ParseWithFormatProviderDelegate>(new Type[] { typeof(string), typeof(IFormatProvider) }) as ParseWithFormatProviderDelegate;
			_parseFull = GenerateParser<ParseFullDelegate>(new Type[] { typeof(string), typeof(string), typeof(IFormatProvider) }) as ParseFullDelegate;
			// Only the plain and provider-only shapes count, because Parse(string) can fall back
			// to the provider shape with a null provider; a type with only format overloads is not
			// reported as parsable.
			IsParsable = _parse != null || _parseWithFormatProvider != null;
			// Nullable and Optional wrappers replace IsParsable with the wrapped type's answer,
			// since the wrapper itself has no Parse method of its own.
			if (TypeInfo.IsValueType && TypeInfo.IsGenericType)
			{
				Type definition = TypeInfo.GetGenericTypeDefinition();
				if (definition == _nullableType)
				{
					AssignNullableType(TypeInfo);
				}
				else if (definition == _optionalType)
				{
					AssignOptionalType(TypeInfo);
				}
			}
		}

		private void AssignNullableType(Type baseType)
		{
			Type[] args = baseType.GetGenericArguments();
			if (args.Length != 1)
			{
				return;
			}
			NullableValueType = args[0];
			// The inner caster is fetched from the shared DynamicType cache, so a Nullable<int>
			// reuses the same int caster as any other caller.
			NullableValueCast = DynamicType.Get(NullableValueType).Casting;
			IsParsable = NullableValueCast.IsParsable;
		}

		private void AssignOptionalType(Type baseType)
		{
			Type[] args = baseType.GetGenericArguments();
			if (args.Length != 1)
			{
				return;
			}
			// For Optional<int?> the wrapped type is itself nullable, so the nested Nullable is
			// unwrapped one more level.
			NullableValueType = args[0];
			if (NullableValueType.IsValueType && NullableValueType.IsGenericType && NullableValueType.GetGenericTypeDefinition() == _nullableType)
			{
				// This passes the outer Optional type, not args[0], so GetGenericArguments returns
				// the Nullable<T> and the inner caster becomes the Nullable caster, whose parse
				// then handles blank input itself.
				AssignNullableType(TypeInfo);
				return;
			}
			NullableValueCast = DynamicType.Get(NullableValueType).Casting;
			IsParsable = NullableValueCast.IsParsable;
		}
		#endregion
		#region Casting Methods
		/// <summary>
		/// Performs an explicit cast to the result type.
		/// </summary>
		/// <param name="value">The object to cast.</param>
		/// <param name="resultType">The type that will be resulting from the cast.</param>
		/// <returns></returns>
		public object ExplicitCast(object value, Type resultType)
		{
			if (!TryExplicitCast(value, resultType, out object result))
			{
				throw new InvalidCastException();
			}
			return result;
		}
		/// <summary>
		/// Attempts to cast the object as the result type explicitly.
		/// </summary>
		/// <param name="value">The object to cast.</param>
		/// <param name="resultType">The type that is the result of the cast.</param>
		/// <param name="result">The resulting value from the cast.</param>
		/// <returns></returns>
		public bool TryExplicitCast(object value, Type resultType, out object result)
		{
			// Every lookup is made inside the lock, so a read never runs alongside an Add, and
			// two threads cannot both generate and add the same key.
			CastObjectDelegate cast;
			lock (_explicitCache)
			{
				if (!_explicitCache.TryGetValue(resultType, out cast))
				{
					cast = GenerateExplicitCastMethod(resultType, TypeInfo);
					// A null result is cached as well, so a type pair with no operator is
					// searched by reflection only once.
					_explicitCache.Add(resultType, cast);
				}
			}
			if (cast == null)
			{
				result = null;
				return false;
			}
			result = cast(value);
			return true;
		}
		/// <summary>
		/// Performs an implicit cast with no regards for the value provided.
		/// </summary>
		/// <param name="value">The value to attempt to cast to this type.</param>
		/// <returns></returns>
		public object ImplicitCast(object value)
		{
			if (!TryImplicitCast(value, out object result))
			{
				throw new InvalidCastException();
			}
			return result;
		}
		/// <summary>
		/// Attempts to cast a value to the TypeInfo this instance was created with.
		/// </summary>
		/// <param name="value">The value to perform the cast with.</param>
		/// <param name="result">The value result from the cast operation.</param>
		/// <returns></returns>
		public bool TryImplicitCast(object value, out object result)
		{
			// The cache is keyed on the runtime type of the value, so a null value throws here
			// rather than returning false.
			Type implementType = value.GetType();
			CastObjectDelegate cast;
			lock (_implicitCache)
			{
				// To avoid double caching of implicits.
				if (!_implicitCache.TryGetValue(implementType, out cast))
				{
					cast = GenerateImplicitCastMethod(TypeInfo, implementType);
					_implicitCache.Add(implementType, cast);
				}
			}
			if (cast == null)
			{
				result = null;
				return false;
			}
			result = cast(value);
			return true;
		}
		/// <summary>
		/// Identifies whether two types need to be casted between one another.
		/// </summary>
		/// <param name="propertyType"></param>
		/// <param name="valueType"></param>
		/// <returns></returns>
		public static bool RequiresCasting(Type propertyType, Type valueType)
		{
			if (propertyType == null || valueType == null)
			{
				throw new ArgumentException("Provide valid type definitions.");
			}
			return !propertyType.IsAssignableFrom(valueType);
		}
		/// <summary>
		/// Performs an implicit or explicit cast of the type to the new type.
		/// </summary>
		/// <param name="value">The value to attempt to cast.</param>
		/// <param name="resultType">The type that will result from the cast.</param>
		/// <returns></returns>
		public static object OpenCast(object value, Type resultType)
		{
			if (!TryOpenCast(value, resultType, out object result))
			{
				throw new InvalidCastException();
			}
			return result;
		}
		/// <summary>
		/// Attempts to performs an implicit or explicit cast of the type to the new type.
		/// </summary>
		/// <param name="value">The value to attempt to cast.</param>
		/// <param name="resultType">The type that will result from the cast.</param>
		/// <param name="result">The value result from the cast operation.</param>
		/// <returns></returns>
		public static bool TryOpenCast(object value, Type resultType, out object result)
		{
			// An exact type match, or a target of object, returns the value untouched without
			// building any cast delegate.
			if (value != null && value.GetType() == resultType)
			{
				result = value;
				return true;
			}
			if (resultType == typeof(object))
			{
				result = value;
				return true;
			}
			if (value == null)
			{
				result = null;
				return !resultType.IsValueType || Nullable.GetUnderlyingType(resultType) != null;
			}
			IDynamicCast destinationCast = DynamicCast.Get(resultType);
			// The destination's implicit operators are tried first, then explicit operators found
			// through the source type, and only then the wrapped type of a Nullable or Optional
			// destination. For example, casting an int to int? finds no operator and succeeds
			// through the retry with int.
			if (destinationCast.TryImplicitCast(value, out result))
			{
				return true;
			}
			// A null value never gets this far, as it is handled above.
			IDynamicCast sourceCast = DynamicCast.Get(value.GetType());
			if (sourceCast.TryExplicitCast(value, resultType, out result))
			{
				return true;
			}
			if (destinationCast is INullableDynamicCast nullableDynamicCast && nullableDynamicCast.NullableValueType != null)
			{
				// The result of this retry is the wrapped value, not a wrapper instance; it is
				// boxed as the underlying type.
				if (TryOpenCast(value, nullableDynamicCast.NullableValueType, out result))
				{
					return true;
				}
			}
			result = null;
			return false;
		}
		/// <summary>
		/// Gets the default for the type by either new a reference type or creating an instance of the value type.
		/// </summary>
		/// <param name="type">The type to get the default value for.</param>
		/// <returns></returns>
		public static object GetDefaultValue(Type type)
		{
			if (!type.IsValueType)
			{
				return null;
			}
			// Value types get their zero-initialised instance; for Nullable<T> this boxes to null.
			return Activator.CreateInstance(type);
		}
		#endregion
		#region IFormattable,string Casting
		/// <summary>
		/// An extension to ToString that makes public access to string conversions available by member type.
		/// </summary>
		/// <param name="instance">The instance to convert to string.</param>
		/// <param name="format">The format to attempt to apply if provided.</param>
		/// <param name="provider">The format provider to attempt to cast as if provided.</param>
		/// <returns></returns>
		public static object ToString(object instance, string format, IFormatProvider provider = null)
		{
			if (instance is IFormattable formattable)
			{
				return formattable.ToString(format, provider);
			}
			return instance.ToString();
		}
		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <returns></returns>
		public static object Parse(Type type, string value)
		{
			if (type == typeof(string))
			{
				return value;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.Parse(value);
			}
			// Failover to implicit/explicit casting operator
			return ParseFailover(instance, value);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="format">The format to attempt to parse as. Only supported by types which support a format for parsing.</param>
		/// <returns></returns>
		public static object Parse(Type type, string value, string format)
		{
			if (type == typeof(string))
			{
				return value;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.Parse(value, format);
			}
			// Failover to implicit/explicit casting operator
			return ParseFailover(instance, value);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="provider">The format provider to attempt to parse as. Only supported by types which support a format for parsing.</param>
		/// <returns></returns>
		public static object Parse(Type type, string value, IFormatProvider provider)
		{
			if (type == typeof(string))
			{
				return value;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.Parse(value, provider);
			}
			// Failover to implicit/explicit casting operator
			return ParseFailover(instance, value);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="format">The format to attempt to parse as. Only supported by types which support a format for parsing.</param>
		/// <param name="provider">The format provider to attempt to parse as. Only supported by types which support a format provider for parsing.</param>
		/// <returns></returns>
		public static object Parse(Type type, string value, string format, IFormatProvider provider)
		{
			if (type == typeof(string))
			{
				return value;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.Parse(value, format, provider);
			}
			// Failover to implicit/explicit casting operator
			return ParseFailover(instance, value);
		}

		private static object ParseFailover(IDynamicCast type, string value)
		{
			if (type.TryImplicitCast(value, out object result))
			{
				return result;
			}
			// Explicit operators are searched on the string type and then on the target type, so a
			// target that defines explicit operator T(string) is found by the second lookup.
			return _stringCaster.ExplicitCast(value, type.TypeInfo);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="result">The result of the parse.</param>
		/// <returns></returns>
		public static bool TryParse(Type type, string value, out object result)
		{
			if (type == typeof(string))
			{
				result = value;
				return true;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.TryParse(value, out result);
			}
			// Failover to implicit/explicit casting operator
			return TryParseFailover(instance, value, out result);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="format">The format to attempt to parse as. Only supported by types which support a format for parsing.</param>
		/// <param name="result">The result of the parse.</param>
		/// <returns></returns>
		public static bool TryParse(Type type, string value, string format, out object result)
		{
			if (type == typeof(string))
			{
				result = value;
				return true;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.TryParse(value, format, out result);
			}
			// Failover to implicit/explicit casting operator
			return TryParseFailover(instance, value, out result);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="provider">The format provider to attempt to parse as. Only supported by types which support a format provider for parsing.</param>
		/// <param name="result">The result of the parse.</param>
		/// <returns></returns>
		public static bool TryParse(Type type, string value, IFormatProvider provider, out object result)
		{
			if (type == typeof(string))
			{
				result = value;
				return true;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.TryParse(value, provider, out result);
			}
			// Failover to implicit/explicit casting operator
			return TryParseFailover(instance, value, out result);
		}

		/// <summary>
		/// Attempts to parse a <see cref="string"/> into the specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">The type to convert into from a string.</param>
		/// <param name="value">The string to parse.</param>
		/// <param name="format">The format to attempt to parse as. Only supported by types which support a format for parsing.</param>
		/// <param name="provider">The format provider to attempt to parse as. Only supported by types which support a format provider for parsing.</param>
		/// <param name="result">The result of the parse.</param>
		/// <returns></returns>
		public static bool TryParse(Type type, string value, string format, IFormatProvider provider, out object result)
		{
			if (type == typeof(string))
			{
				result = value;
				return true;
			}
			IDynamicCast instance = Get(type);
			if (instance.IsParsable)
			{
				return instance.TryParse(value, format, provider, out result);
			}
			// Failover to implicit/explicit casting operator
			return TryParseFailover(instance, value, out result);
		}
		/// <summary>
		/// Same order as ParseFailover, but reports failure instead of throwing when no operator
		/// exists.
		/// </summary>
		private static bool TryParseFailover(IDynamicCast type, string value, out object result)
		{
			if (type.TryImplicitCast(value, out result))
			{
				return true;
			}
			if (_stringCaster.TryExplicitCast(value, type.TypeInfo, out result))
			{
				return true;
			}
			result = null;
			return false;
		}
		/// <summary>
		/// Attempts to find an explicit cast method generator for a type and system types.
		/// </summary>
		/// <param name="castTo">The type to cast the inbound object too.</param>
		/// <param name="instanceOf">The type of the instance to perform an explicit cast on.</param>
		/// <returns></returns>
		public static CastObjectDelegate GenerateExplicitCastMethod(Type castTo, Type instanceOf)
		{
			if (castTo == null)
			{
				throw new ArgumentException("Must provide a type to cast the object as.");
			}
			// Explicit operators are looked for first on the source type, then on the target;
			// implicit operators below use the opposite order, target first.
			MethodInfo castMethod = FindCastMethod("op_Explicit", instanceOf, castTo, instanceOf);
			if (castMethod == null)
			{
				castMethod = FindCastMethod("op_Explicit", castTo, castTo, instanceOf);
			}
			if (castMethod != null)
			{
				return BuildCastDelegate(castMethod);
			}
			return null;
		}
		/// <summary>
		/// Attempts to find an implicit cast method generator for a type and system types.
		/// </summary>
		/// <param name="castTo">The type to cast the inbound object too.</param>
		/// <param name="instanceOf">The type of the instance to perform an implicit cast on.</param>
		/// <returns></returns>
		public static CastObjectDelegate GenerateImplicitCastMethod(Type castTo, Type instanceOf)
		{
			if (instanceOf == null)
			{
				throw new ArgumentException("Must provide a type to cast the object as.");
			}
			MethodInfo castMethod = FindCastMethod("op_Implicit", castTo, castTo, instanceOf);
			if (castMethod == null)
			{
				castMethod = FindCastMethod("op_Implicit", instanceOf, castTo, instanceOf);
			}
			if (castMethod != null)
			{
				return BuildCastDelegate(castMethod);
			}
			return null;
		}
		/// <summary>
		/// Attempts to find an availble cast method based on search parameters.
		/// </summary>
		/// <param name="operation">Can be "op_Implicit" or "op_Explicit".</param>
		/// <param name="sourceType">Where to search for the method.</param>
		/// <param name="castTo">Will be used to determine return operator.</param>
		/// <param name="instanceOf">Will be used to determine method arguments.</param>
		/// <returns></returns>
		private static MethodInfo FindCastMethod(string operation, Type sourceType, Type castTo, Type instanceOf)
		{
			MethodInfo castMethod = null;
			foreach (MethodInfo method in sourceType.GetMethods())
			{
				// Take any public, static, conversion operator of the correct type
				if (method.IsSpecialName && method.IsStatic && method.IsPublic
					&& String.Equals(operation, method.Name, StringComparison.Ordinal))
				{
					// Ensure the conversion will return in the operator result provided.
					if (method.ReturnType != castTo)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					// Ensure the conversion comes from the proper type.
					if (parameters.Length == 1 && parameters[0].ParameterType == instanceOf)
					{
						castMethod = method;
						break;
					}
				}
			}
			return castMethod;
		}
		private static CastObjectDelegate BuildCastDelegate(MethodInfo castWith)
		{
			// Create a unique method using the CAS as the definition
			DynamicMethod method = new DynamicMethod(">_<castAsType_" + Guid.NewGuid(), typeof(Object), new Type[] { typeof(Object) }, DynamicType.Module);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0); // Place argument 0 (Object) on the stack for our cast.
									  // Store the type for unboxing
			Type priorType = castWith.GetParameters()[0].ParameterType;
			// Unbox the type if value type.
			if (priorType.IsValueType)
			{
				// Unbox then Ldobj copies the boxed value type onto the stack, as the operator
				// takes it by value.
				il.Emit(OpCodes.Unbox, priorType);
				il.Emit(OpCodes.Ldobj, priorType);
			}
			il.EmitCall(OpCodes.Call, castWith, null); // Call the cast method.
													   // Box the value type if needed.
			if (castWith.ReturnType.IsValueType)
			{
				// Value results are boxed so the delegate can always return object.
				il.Emit(OpCodes.Box, castWith.ReturnType);
			}
			il.Emit(OpCodes.Ret); // Return any output from the cast method.
								  // Generate a method to invoke the cast
			return (CastObjectDelegate)method.CreateDelegate(typeof(CastObjectDelegate));
		}
		#endregion
		#region IFormattable,string Member Casting
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <returns></returns>
		public object Parse(string value)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				// Blank or whitespace text for a wrapper type yields null instead of being passed
				// to the inner parser, which would usually throw.
				return string.IsNullOrWhiteSpace(value) ? null : NullableValueCast.Parse(value);
			}

			if (_parse != null)
			{
				return _parse(value);
			}
			else if (_parseWithFormatProvider != null)
			{
				// With only a provider overload, a null provider is passed, which built-in parsers
				// treat as the current culture.
				return _parseWithFormatProvider(value, null);
			}
			// Reached only when IsParsable is false; the static Parse methods check IsParsable
			// before calling this.
			throw new NotImplementedException();
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="format">The optional format provided to attempt parsing with.</param>
		/// <returns></returns>
		public object Parse(string value, string format)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				return string.IsNullOrWhiteSpace(value) ? null : NullableValueCast.Parse(value, format);
			}

			if (_parseWithFormat == null)
			{
				return Parse(value);
			}
			return _parseWithFormat(value, format);
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="provider">The optional format provider to attempt parsing with.</param>
		/// <returns></returns>
		public object Parse(string value, IFormatProvider provider)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				return string.IsNullOrWhiteSpace(value) ? null : NullableValueCast.Parse(value, provider);
			}

			if (_parseWithFormatProvider == null)
			{
				return Parse(value);
			}
			return _parseWithFormatProvider(value, provider);
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="format">The optional format provided to attempt parsing with.</param>
		/// <param name="provider">The optional format provider to attempt parsing with.</param>
		/// <returns></returns>
		public object Parse(string value, string format, IFormatProvider provider)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				return string.IsNullOrWhiteSpace(value) ? null : NullableValueCast.Parse(value, format, provider);
			}

			// Overloads are tried most specific first: format and provider, then format only, then
			// provider only, then the plain parse.
			if (_parseFull != null)
			{
				return _parseFull(value, format, provider);
			}
			if (format != null && _parseWithFormat != null)
			{
				return Parse(value, format);
			}
			if (provider != null && _parseWithFormatProvider != null)
			{
				return Parse(value, provider);
			}
			return Parse(value);
		}

		/// <summary>
		/// Attemps to find and parser an object of this type from a string Parse static operation.
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		private Delegate GenerateParser<T>(Type[] parameters)
		{
			// Identify the parse method which matches the paramters passed in.
			MethodInfo parseMethod = null;
			foreach (MethodInfo mi in TypeInfo.GetMethods())
			{
				if (mi.IsStatic && mi.IsPublic)
				{
					// Only methods returning exactly this type qualify; for Nullable<T> none do,
					// which is why wrappers defer to the inner caster.
					if (mi.ReturnType != TypeInfo)
					{
						continue;
					}
					// ParseExact is accepted under the same name check, so a type's
					// ParseExact(string, string) fills the format-only slot.
					if (String.Equals("Parse", mi.Name, StringComparison.Ordinal) ||
						String.Equals("ParseExact", mi.Name, StringComparison.Ordinal))
					{
						ParameterInfo[] miParameters = mi.GetParameters();
						if (miParameters.Length == parameters.Length)
						{
							bool success = true;
							for (int i = 0; i < parameters.Length; i++)
							{
								if (miParameters[i].ParameterType != parameters[i] ||
									miParameters[i].IsOut ||
									miParameters[i].ParameterType.IsByRef)
								{
									success = false;
									break;
								}
							}
							// Test to ensure the parameters match
							if (success)
							{
								parseMethod = mi;
								break;
							}
						}
					}
				}
			}
			// If no matching parser can be found, exit out.
			if (parseMethod != null)
			{
				return BuildParsingDelegate<T>(parseMethod, parameters);
			}
			return null;
		}
		/// <summary>
		/// Attempts to generate a mechanism to cast to and from this formattable type and string.
		/// </summary>
		/// <param name="parseWith"></param>
		/// <param name="parameters"></param>
		/// <returns></returns>
		private Delegate BuildParsingDelegate<T>(MethodInfo parseWith, Type[] parameters)
		{
			// Create a unique method using the CAS as the definition
			DynamicMethod method = new DynamicMethod(">_<parseString_" + Guid.NewGuid(), typeof(object), parameters, TypeInfo.Module);
			ILGenerator il = method.GetILGenerator();
			// Ldarg_S takes a byte index, which limits this to 255 arguments; at most three are
			// ever passed here.
			for (byte i = 0; i < parameters.Length; i++)
			{
				il.Emit(OpCodes.Ldarg_S, i);
			}
			il.EmitCall(OpCodes.Call, parseWith, null); // Call the cast method.
													   // Box the value type if needed.
			if (parseWith.ReturnType.IsValueType)
			{
				il.Emit(OpCodes.Box, parseWith.ReturnType);
			}
			il.Emit(OpCodes.Ret);
			// Generate a method to invoke the cast
			return method.CreateDelegate(typeof(T));
		}
		#endregion
		#region TryParse
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="result">The resulting parse value.</param>
		/// <returns></returns>
		public bool TryParse(string value, out object result)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					result = null;
					return true;
				}
				return NullableValueCast.TryParse(value, out result);
			}

			try
			{
				// Any exception from the parser, including NotImplementedException for a
				// non-parsable type, is turned into a false result.
				result = Parse(value);
				return true;
			}
			catch
			{
			}
			result = null;
			return false;
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="format">The optional format provided to attempt parsing with.</param>
		/// <param name="result">The resulting parse value.</param>
		/// <returns></returns>
		public bool TryParse(string value, string format, out object result)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					result = null;
					return true;
				}
				return NullableValueCast.TryParse(value, format, out result);
			}
			try
			{
				result = Parse(value, format);
				return true;
			}
			catch
			{
			}
			result = null;
			return false;
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="provider">The optional format provider to attempt parsing with.</param>
		/// <param name="result">The resulting parse value.</param>
		/// <returns></returns>
		public bool TryParse(string value, IFormatProvider provider, out object result)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					result = null;
					return true;
				}
				return NullableValueCast.TryParse(value, provider, out result);
			}
			try
			{
				result = Parse(value, provider);
				return true;
			}
			catch
			{
			}
			result = null;
			return false;
		}
		/// <summary>
		/// Attempts to perform a parse operation with the current casting profile.
		/// </summary>
		/// <param name="value">The value to attempt to parse.</param>
		/// <param name="format">The optional format provided to attempt parsing with.</param>
		/// <param name="provider">The optional format provider to attempt parsing with.</param>
		/// <param name="result">The resulting parse value.</param>
		/// <returns></returns>
		public bool TryParse(string value, string format, IFormatProvider provider, out object result)
		{
			if (NullableValueCast != null && NullableValueCast.IsParsable)
			{
				if (string.IsNullOrWhiteSpace(value))
				{
					result = null;
					return true;
				}
				return NullableValueCast.TryParse(value, format, provider, out result);
			}
			try
			{
				result = Parse(value, format, provider);
				return true;
			}
			catch
			{
			}
			result = null;
			return false;
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Maps a short or long name, case-insensitively, to a NumberStyles value; for example
		/// "hex" gives HexNumber. Blank or unknown names give null so callers can use their default
		/// style.
		/// </summary>
		internal static NumberStyles? GetNumberStyle(string format)
		{
			if (string.IsNullOrWhiteSpace(format))
			{
				return null;
			}
			if (string.Equals(format, "C", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Currency", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.Currency;
			}
			if (string.Equals(format, "D", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Int", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Integer", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.Integer;
			}
			if (string.Equals(format, "F", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Float", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.Float;
			}
			if (string.Equals(format, "N", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Number", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.Number;
			}
			if (string.Equals(format, "X", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "Hex", StringComparison.OrdinalIgnoreCase) ||
				string.Equals(format, "HexNumber", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.HexNumber;
			}
			if (string.Equals(format, "Any", StringComparison.OrdinalIgnoreCase))
			{
				return NumberStyles.Any;
			}
			return null;
		}
		#endregion
	}
}
