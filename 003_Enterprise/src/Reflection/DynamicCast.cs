using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Globalization;
using Enterprise.Serialization;
using System.Xml.Linq;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Performs dynamic concrete type conversions between unrelated objects.
	/// </summary>
	/// <remarks>
	/// This is not to be confused with Castle's Dynamic Proxy method of casting. This
	/// utility performs dynamic casting of supposedly unrelated objects. 
	/// 
	/// For example:
	/// 
	/// This class is able to convert the normal int data type to an Int32 object type.
	/// It can also convert something like a string to an Int32,
	/// if the object contains a Parse or ParseExact method. If the provided instance shares
	/// an explicity operator that specifies the cast to the desired property type, it 
	/// will be able to cast that object as well.
	/// 
	/// The [Parse] method invokes the non-explicit method on the type specified. This is so there no
	/// naming conflicts with the provided method below, and there's no reason to not make that
	/// method available to outside objects.
	/// </remarks>
	public class DynamicCast : IDynamicCast, INullableDynamicCast
	{
		/// <summary>
		/// Gets an instance of the dynamic cast generator
		/// for the requested type.
		/// </summary>
		/// <param name="type">Type to get the dynamic cast generator for.</param>
		/// <returns>A dynamic cast generator.</returns>
		public static IDynamicCast Get( Type type )
		{
			return DynamicType.Get( type )
				.Casting;
		}

		private static Type _nullableType = typeof( Nullable<> );
		private static StringPrimitive _stringCaster = new StringPrimitive();
		private static Type _parseAttr = typeof( StringParserAttribute );

		internal DynamicCast( Type info )
		{
			this.TypeBase = info;
			this.TypeDetail = info.GetTypeInfo();
			this._parse = GenerateParser( new Type[] { typeof( string ) } );
			this._parseWithFormat = GenerateParser( new Type[] { typeof( string ), typeof( string ) } );
			this._parseWithFormatProvider = GenerateParser( new Type[] { typeof( string ), typeof( IFormatProvider ) } );
			this._parseFull = GenerateParser( new Type[] { typeof( string ), typeof( string ), typeof( IFormatProvider ) } );
			// Only the single-string and string-plus-provider parsers make a type parsable on
			// their own, because Parse(string) can fall back to nothing else; a format-only or
			// full parser alone leaves IsParsable false.
			this.IsParsable = _parse != null || _parseWithFormatProvider != null;

			// A Nullable<T> is always treated as parsable even though it declares no Parse method,
			// since each Parse overload forwards to T when this type has no matching parser of its
			// own.
			if ( TypeDetail.IsValueType && TypeDetail.IsGenericType
				&& TypeDetail.GetGenericTypeDefinition() == _nullableType )
			{
				Type[] arguments = TypeDetail.GenericTypeArguments;
				if ( arguments.Length == 1 )
				{
					this.NullableValueType = arguments[ 0 ];
					this.IsParsable = true;
				}
			}
		}

		/// <summary>
		/// If the type is a Nullable&lt;T&gt;, this will represent the type of T.
		/// </summary>
		public Type NullableValueType { get; private set; }

		/// <summary>
		/// The base type information from which this cast generator was created.
		/// </summary>
		public Type TypeBase { get; private set; }

		/// <summary>
		/// Contains additional information about the base type.
		/// </summary>
		public TypeInfo TypeDetail { get; private set; }

		/// <summary>
		/// Gets if the type is a primitive core type.
		/// </summary>
		public bool IsPrimitive { get { return false; } }

		/// <summary>
		/// Gets if the object can be parsed by calling the [Parse] method.
		/// </summary>
		public bool IsParsable { get; private set; }

		/// <summary>
		/// Per-instance caches keyed by the other side of the cast; a null entry is stored on
		/// purpose so a missing operator is looked up only once.
		/// </summary>
		private Dictionary<Type, MethodInfo> _explicitCache = new Dictionary<Type, MethodInfo>();
		private Dictionary<Type, MethodInfo> _implicitCache = new Dictionary<Type, MethodInfo>();

		/// <summary>
		/// Casts an object with a resultType target with explicit casting.
		/// </summary>
		/// <param name="value">Object instance to cast into another type.</param>
		/// <param name="resultType">Type that this object should be cast to.</param>
		/// <returns>Returns an instance of an object that is of the target result type.</returns>
		public object ExplicitCast( object value, Type resultType )
		{
			object result = null;
			if ( !TryExplicitCast( value, resultType, out result ) )
			{
				throw new InvalidCastException();
			}
			return result;
		}

		/// <summary>
		/// Attempts to explicitly cast a value as the specified type.
		/// </summary>
		/// <param name="value">Value to cast as the result type.</param>
		/// <param name="resultType">Type that the [value] should be cast as.</param>
		/// <param name="result">The object that was cast as the desired type.</param>
		/// <returns>Retruns true if it can be cast; otherwise, false.</returns>
		public bool TryExplicitCast( object value, Type resultType, out object result )
		{
			MethodInfo castMethod = null;
			// Reads and adds both happen under the lock, since Dictionary does not guard a read
			// running while another thread adds.
			lock ( _explicitCache )
			{
				if ( !_explicitCache.TryGetValue( resultType, out castMethod ) )
				{
					// The operator is looked up with this type as the source, so this instance
					// must be the cast generator for the value's own type, not for the target.
					castMethod = GenerateExplicitCastMethod( resultType, this.TypeBase );
					_explicitCache.Add( resultType, castMethod );
				}
			}

			if ( castMethod == null )
			{
				result = null;
				return false;
			}

			// The operator is invoked with exactly one argument, so a value whose runtime type
			// differs from this type's operator parameter surfaces as an invocation exception, not
			// a false return.
			result = castMethod.Invoke( null, new object[] { value } );
			return true;
		}

		/// <summary>
		/// Implicitly casts an object with a resultType target with implicit casting.
		/// </summary>
		/// <param name="value">Object instance to cast into a specific type.</param>
		/// <returns>Returns an instance of an object that is of the target result type.</returns>
		public object ImplicitCast( object value )
		{
			object result = null;
			if ( !TryImplicitCast( value, out result ) )
			{
				throw new InvalidCastException();
			}
			return result;
		}

		/// <summary>
		/// Attempts to implicitly cast a value as the specified type.
		/// </summary>
		/// <remarks>
		/// This method will always assume the resultType is the type being cast
		/// to. To cast this instance as a different type has to be performed on
		/// the return value, and so on.
		/// </remarks>
		/// <param name="value">Object instance to cast as another type.</param>
		/// <param name="result">The result of the instance being cast as another.</param>
		/// <returns>Retruns true if it can be cast; otherwise, false.</returns>
		public bool TryImplicitCast( object value, out object result )
		{
			// A null value has no runtime type to look up an operator for, so it reports false.
			if ( value == null )
			{
				result = null;
				return false;
			}
			Type valueType = value.GetType();
			MethodInfo castMethod = null;
			lock ( _implicitCache )
			{
				if ( !_implicitCache.TryGetValue( valueType, out castMethod ) )
				{
					// Here this type is the target and the value's runtime type is the source,
					// the reverse of TryExplicitCast.
					castMethod = GenerateImplicitCastMethod( this.TypeBase, valueType );
					_implicitCache.Add( valueType, castMethod );
				}
			}

			if ( castMethod == null )
			{
				result = null;
				return false;
			}

			result = castMethod.Invoke( null, new object[] { value } );
			return true;
		}

		/// <summary>
		/// Determines if the provided property type and value can be assigned together without
		/// performing any additional operation beforehand.
		/// </summary>
		/// <param name="propertyType">Type used for casting.</param>
		/// <param name="valueType">Value that is being cast.</param>
		/// <returns>True if casting is required; otherwise, false.</returns>
		public static bool RequiresCasting( Type propertyType, Type valueType )
		{
			if ( propertyType == null || valueType == null )
			{
				throw new ArgumentException( "Provide valid type definitions." );
			}

			return RequiresCasting( propertyType.GetTypeInfo(), valueType.GetTypeInfo() );
		}

		/// <summary>
		/// Determines if the provided property type and value can be assigned together without
		/// performing any additional operation beforehand.
		/// </summary>
		/// <param name="propertyType">Type used for casting.</param>
		/// <param name="valueType">Value that is being cast.</param>
		/// <returns>True if casting is required; otherwise, false.</returns>
		public static bool RequiresCasting( TypeInfo propertyType, Type valueType )
		{
			if ( propertyType == null || valueType == null )
			{
				throw new ArgumentException( "Provide valid type definitions." );
			}

			return RequiresCasting( propertyType, valueType.GetTypeInfo() );
		}


		/// <summary>
		/// Determines if the provided property type and value can be assigned together without
		/// performing any additional operation beforehand.
		/// </summary>
		/// <param name="propertyType">Type used for casting.</param>
		/// <param name="valueType">Value that is being cast.</param>
		/// <returns>True if casting is required; otherwise, false.</returns>
		public static bool RequiresCasting( TypeInfo propertyType, TypeInfo valueType )
		{
			if ( propertyType == null || valueType == null )
			{
				throw new ArgumentException( "Provide valid type definitions." );
			}

			// A property of type object accepts any value type, so this returns false for it; a
			// value type stored into object still boxes but is not counted as a cast.
			return !propertyType.IsAssignableFrom( valueType );
		}

		/// <summary>
		/// Attempts to cast an object to another type using an explicit cast (`as` or `is`),
		/// or by using a specified operator.
		/// </summary>
		/// <param name="value">The object you'd like to convert.</param>
		/// <param name="resultType">The destination type.</param>
		/// <returns>The casted object if succeeded; otherwise, an exception.</returns>
		public static object OpenCast( object value, Type resultType )
		{
			object result = null;
			if ( !TryOpenCast( value, resultType, out result ) )
			{
				throw new InvalidCastException();
			}
			return result;
		}

		/// <summary>
		/// Attempts to cast an object to another type using an explicit cast (`as` or `is`),
		/// or by using a specified operator.
		/// </summary>
		/// <param name="value">The object you'd like to convert.</param>
		/// <param name="resultType">The destination type.</param>
		/// <param name="result">The casting result - or null.</param>
		/// <returns>true if the cast succeeded; false otherwise.</returns>
		public static bool TryOpenCast( object value, Type resultType, out object result )
		{
			// An exact runtime type match short-circuits without any operator lookup; a derived
			// type that is merely assignable still goes through the operator search.
			if ( value != null && value.GetType() == resultType )
			{
				result = value;
				return true;
			}

			IDynamicCast cast = DynamicCast.Get( resultType );
			// Implicit operators are preferred over explicit ones when both exist for the same
			// pair.
			if ( cast.TryImplicitCast( value, out result ) ) return true;
			// A null value has no runtime type, so the explicit lookup is skipped for it.
			if ( value != null && DynamicCast.Get( value.GetType() ).TryExplicitCast( value, resultType, out result ) ) return true;

			//If the supplied type is nullable, attempt both casting in the nullable form, and in
			//the value type form.
			INullableDynamicCast castNull = cast as INullableDynamicCast;
			if ( castNull != null && castNull.NullableValueType != null )
			{
				// Recursing on T lets an operator producing int serve a cast to int?, because the
				// boxed int is a valid int? value.
				if ( TryOpenCast( value, castNull.NullableValueType, out result ) )
					return true;
			}

			result = null;
			return false;
		}

		/// <summary>
		/// Gets the default value by calling the default constructure on the
		/// specified type.
		/// </summary>
		/// <param name="type">Type to create an instance of.</param>
		/// <returns>The default instance of that type.</returns>
		public static object GetDefaultValue( Type type )
		{
			// Reference types default to null without constructing anything; value types use their
			// parameterless constructor, which for structs yields all zero fields.
			if ( !type.GetTypeInfo().IsValueType ) return null;
			return Activator.CreateInstance( type );
		}

		/// <summary>
		/// Gets an object's value as a string, using a format and explicit culture provider.
		/// </summary>
		/// <param name="instance">Instance of an object to convert to a string.</param>
		/// <param name="format">Format used for converting to a string. This uses the
		/// ToString(format) method, if it exists.</param>
		/// <param name="provider">Culture used when working with the value.</param>
		/// <returns>The object's value as a string, using the specified format and
		/// the desired culture. If it cannot produce a string value, it simply
		/// performs a [ToString()] call and returns the result.</returns>
		public static object ToString( object instance, string format, IFormatProvider provider = null )
		{
			if ( instance is IFormattable )
			{
				// A null provider is passed through as is, leaving culture selection to the type's
				// own ToString.
				return ( ( IFormattable )instance ).ToString( format, provider );
			}

			// A null instance throws here; only IFormattable instances receive the format, so
			// other types silently ignore it.
			return instance.ToString();
		}

		/// <summary>
		/// Attempts to parse the string value as an instance of the specified
		/// type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <returns>The instance of the object specified.</returns>
		public static object Parse( Type type, string value )
		{
			// A string target returns the input unchanged, bypassing parsers and casts so that a
			// null string is also returned as null.
			if ( type == _stringCaster.TypeBase ) return value;
			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.Parse( value );
			}

			return ParseFailover( cast, value );
		}

		/// <summary>
		/// Attempts to parse the string value as an instance of the specified
		/// type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="format">Format to apply when parsing the value.</param>
		/// <returns>The instance of the object specified.</returns>
		public static object Parse( Type type, string value, string format )
		{
			if ( type == _stringCaster.TypeBase ) return value;
			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.Parse( value, format );
			}

			return ParseFailover( cast, value );
		}

		/// <summary>
		/// Attempts to parse the provided string value.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="provider">Culture specific format provider to use when parsing.</param>
		/// <returns>An instance of the provided object type.</returns>
		public static object Parse( Type type, string value, IFormatProvider provider )
		{
			if ( type == _stringCaster.TypeBase ) return value;
			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.Parse( value, provider );
			}

			return ParseFailover( cast, value );
		}

		/// <summary>
		/// Attempts to parse a value as an object type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return as.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="format">Format to apply when parsing the value.</param>
		/// <param name="provider">Culture specific format provider to use when parsing.</param>
		/// <returns>An instance of the provided object type.</returns>
		public static object Parse( Type type, string value, string format, IFormatProvider provider )
		{
			if ( type == _stringCaster.TypeBase ) return value;
			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.Parse( value, format, provider );
			}

			return ParseFailover( cast, value );
		}

		private static object ParseFailover( IDynamicCast type, string value )
		{
			object result = null;
			if ( type.TryImplicitCast( value, out result ) ) return result;

			// The explicit operator is looked up on the string side, so the target type must
			// declare op_Explicit(string) for this to succeed; otherwise InvalidCastException is
			// thrown.
			return _stringCaster.ExplicitCast( value, type.TypeBase );
		}

		/// <summary>
		/// Attempts to parse the string value as an instance of the specified
		/// type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="result">The instance of the object type or null.</param>
		/// <returns>True if the provided object was parseable; otherwise, false.</returns>
		public static bool TryParse( Type type, string value, out object result )
		{
			if ( type == _stringCaster.TypeBase )
			{
				result = value;
				return true;
			}

			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.TryParse( value, out result );
			}

			return TryParseFailover( cast, value, out result );
		}

		/// <summary>
		/// Attempts to parse the string value as an instance of the specified
		/// type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="format">Format to apply when parsing the value.</param>
		/// <param name="result">The instance of the object type or null.</param>
		/// <returns>True if the provided object was parseable; otherwise, false.</returns>
		public static bool TryParse( Type type, string value, string format, out object result )
		{
			if ( type == _stringCaster.TypeBase )
			{
				result = value;
				return true;
			}

			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.TryParse( value, format, out result );
			}

			return TryParseFailover( cast, value, out result );
		}

		/// <summary>
		/// Attempts to parse the provided string value. If no [Parse] method is found in the type, it will 
		/// fall back and attempt to cast the string value using an implicit or explicit cast.
		/// </summary>
		/// <param name="type">Type to return.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="provider">Culture specific format provider to use when parsing.</param>
		/// <param name="result">The instance of the object type or null.</param>
		/// <returns>True if the provided object was parseable; otherwise, false.</returns>
		public static bool TryParse( Type type, string value, IFormatProvider provider, out object result )
		{
			if ( type == _stringCaster.TypeBase )
			{
				result = value;
				return true;
			}

			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.TryParse( value, provider, out result );
			}

			return TryParseFailover( cast, value, out result );
		}

		/// <summary>
		/// Attempts to parse a value as an object type.
		/// </summary>
		/// <remarks>
		/// If the type does not support the method, it will try to perform a cast on the string,
		/// which only would work if the object supported either implicit string casting, or explicit.
		/// </remarks>
		/// <param name="type">Type of object to return as.</param>
		/// <param name="value">Value to parse.</param>
		/// <param name="format">Format to apply when parsing the value.</param>
		/// <param name="provider">Culture specific format provider to use when parsing.</param>
		/// <param name="result">The instance of the object type or null.</param>
		/// <returns>True if the provided object was parseable; otherwise, false.</returns>
		public static bool TryParse( Type type, string value, string format, IFormatProvider provider, out object result )
		{
			if ( type == _stringCaster.TypeBase )
			{
				result = value;
				return true;
			}

			IDynamicCast cast = DynamicCast.Get( type );
			if ( cast.IsParsable )
			{
				return cast.TryParse( value, format, provider, out result );
			}

			return TryParseFailover( cast, value, out result );
		}

		// Attempts to parse a value as an object type. This will attept to implicitly cast
		// the object, or cast it explicitly.
		private static bool TryParseFailover( IDynamicCast type, string value, out object result )
		{
			// String implicit operators are tried before explicit ones, matching the order used by
			// Parse.
			if ( type.TryImplicitCast( value, out result ) ) return true;
			if ( _stringCaster.TryExplicitCast( value, type.TypeBase, out result ) ) return true;

			result = null;
			return false;
		}

		/// <summary>
		/// Generates a method used to explicitly cast an object as another type.
		/// </summary>
		/// <param name="castTo">Type being cast to.</param>
		/// <param name="instanceType">Instance type contains an explicit operator.</param>
		/// <returns>A MethodInfo containing the code to execute to cast the object. If 
		/// the cast does not exist, it will return null.</returns> 
		public static MethodInfo GenerateExplicitCastMethod( Type castTo, Type instanceType )
		{
			if ( castTo == null )
			{
				throw new ArgumentException( "Must provide a type to cast the object as." );
			}

			//Scan the instance type to see if it has an 
			//explicit operator that returns the value of castTo.
			MethodInfo result = FindCastMethod( "op_Explicit", instanceType, castTo, instanceType );
			if ( result == null )
			{
				//Scan the cast to's type to see if it has an 
				//explicit operator that accepts a value of the instanceType.
				result = FindCastMethod( "op_Explicit", castTo, castTo, instanceType );
			}

			return result;
		}

		/// <summary>
		/// Generates a method used to implicitly cast an object as another type.
		/// </summary>
		/// <param name="castTo">Type being cast to.</param>
		/// <param name="instanceType">Type of the instance being cast.</param>
		/// <returns>A MethodInfo containing the code to execute to cast the object. If 
		/// the cast does not exist, it will return null.</returns> 
		public static MethodInfo GenerateImplicitCastMethod( Type castTo, Type instanceType )
		{
			if ( instanceType == null )
			{
				throw new ArgumentException( "Must provide a type to cast the object as." );
			}

			//Scan the cast to's type to see if it has an 
			//implicit operator that accepts a value of the instanceType.
			MethodInfo result = FindCastMethod( "op_Implicit", castTo, castTo, instanceType );
			if ( result == null )
			{
				//Scan the instance type to see if it has an 
				//implicit operator that returns the value of castTo.
				result = FindCastMethod( "op_Implicit", instanceType, castTo, instanceType );
			}

			return result;
		}

		// Scans a type for an operator cast method.
		private static MethodInfo FindCastMethod( string operation, Type sourceType, Type castTo, Type instanceType )
		{
			MethodInfo result = null;
			TypeInfo typeInfo = sourceType.GetTypeInfo();
			foreach ( MethodInfo method in typeInfo.DeclaredMethods )
			{
				// Operators compile to public static special-name methods named op_Implicit or
				// op_Explicit; the name check is ordinal and case-sensitive.
				if ( ( method.IsSpecialName && method.IsStatic ) && method.IsPublic
					&& string.Compare( operation, method.Name ) == 0 )
				{
					// A type may declare several conversions under one name differing only by
					// return type, so both return and parameter types must match exactly, with no
					// assignability.
					if ( method.ReturnType != castTo ) continue;
					ParameterInfo[] parms = method.GetParameters();

					if ( parms.Length == 1 )
					{
						if ( parms[ 0 ].ParameterType != instanceType ) continue;

						result = method;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Parses the input string to an instance of the specified object.
		/// </summary>
		/// <remarks>
		/// If the type has no parse method accepting only a string, the parse method
		/// accepting a format provider is used.
		/// </remarks>
		/// <returns>An instance of the type specified.</returns>
		public object Parse( string value )
		{
			if ( this._parse == null )
			{
				// A nullable wrapper returns null for null, empty or whitespace text here, while
				// the other Parse overloads return null only for a null string.
				if ( IsParsable && NullableValueType != null )
				{
					if ( string.IsNullOrWhiteSpace( value ) )
					{
						return null;
					}

					return Parse( NullableValueType, value );
				}

				if ( this._parseWithFormatProvider != null )
				{
					// Passing a null provider means the type's own default culture handling
					// applies, usually the current culture.
					return this._parseWithFormatProvider.Invoke( null, new object[] { value, null } );
				}

				// Reached only for types that were reported non-parsable, since IsParsable
				// requires one of these two parsers unless the type is nullable.
				throw new NotSupportedException();
			}
			return this._parse.Invoke( null, new object[] { value } );
		}

		/// <summary>
		/// Parses the input string to an instance of the specified object.
		/// </summary>
		/// <remarks>
		/// If the type has no parse method accepting a format, it falls back
		/// to parsing the value without the format.
		/// </remarks>
		/// <returns>An instance of the type specified.</returns>
		public object Parse( string value, string format )
		{
			if ( this._parseWithFormat == null )
			{
				if ( IsParsable && NullableValueType != null )
				{
					if ( value == null )
					{
						return null;
					}

					return Parse( NullableValueType, value, format );
				}

				// The format is dropped silently when the type has no format-taking parser.
				return this.Parse( value );
			}
			return this._parseWithFormat.Invoke( null, new object[] { value, format } );
		}

		/// <summary>
		/// Attempts to parse the provided string value.
		/// </summary>
		/// <remarks>
		/// If the type has no parse method accepting a format provider, it falls back
		/// to parsing the value without the provider.
		/// </remarks>
		/// <returns>An instance of the type specified.</returns>
		public object Parse( string value, IFormatProvider provider )
		{
			if ( this._parseWithFormatProvider == null )
			{
				if ( IsParsable && NullableValueType != null )
				{
					if ( value == null )
					{
						return null;
					}

					return Parse( NullableValueType, value, provider );
				}

				return this.Parse( value );
			}
			return this._parseWithFormatProvider.Invoke( null, new object[] { value, provider } );
		}

		/// <summary>
		/// Parses the input string to an instance of the specified object.
		/// </summary>
		/// <remarks>
		/// If the type has no parse method accepting both a format and a format provider,
		/// it falls back to a less specific parse method.
		/// </remarks>
		/// <returns>An instance of the type specified.</returns>
		public object Parse( string value, string format, IFormatProvider provider )
		{
			if ( this._parseFull == null )
			{
				if ( IsParsable && NullableValueType != null )
				{
					if ( value == null )
					{
						return null;
					}

					return Parse( NullableValueType, value, format, provider );
				}

				// With no full parser, a supplied format takes priority over a supplied provider;
				// only one of the two is ever applied.
				if ( format != null && this._parseWithFormat != null )
					return this.Parse( value, format );
				if ( provider != null && this._parseWithFormatProvider != null )
					return this.Parse( value, provider );
				return this.Parse( value );
			}
			return this._parseFull.Invoke( null, new object[] { value, format, provider } );
		}

		private MethodInfo _parse = null;
		private MethodInfo _parseWithFormat = null;
		private MethodInfo _parseWithFormatProvider = null;
		private MethodInfo _parseFull = null;

		private MethodInfo GenerateParser( Type[] parameters )
		{
			MethodInfo result = null;

			foreach ( MethodInfo method in TypeDetail.DeclaredMethods )
			{
				if ( method.IsStatic && method.IsPublic && method.ReturnType == TypeBase )
				{
					// Attributes are read with inheritance, and a type not castable to
					// StringParserAttribute[] would make this throw on the null result.
					bool marked =
						( method.GetCustomAttributes( _parseAttr, true ) as StringParserAttribute[] ).Length > 0;

					// A method marked with the parser attribute qualifies whatever its name;
					// otherwise only Parse or ParseExact with this exact return type do.
					if ( marked ||
						string.Equals( "Parse", method.Name, StringComparison.Ordinal ) ||
						string.Equals( "ParseExact", method.Name, StringComparison.Ordinal ) )
					{
						ParameterInfo[] pInfo = method.GetParameters();

						//Exact matches - as many as the parameters specified, to the end.
						if ( pInfo.Length == parameters.Length )
						{
							bool match = true;
							for ( int i = 0; i < parameters.Length; i++ )
							{
								// Parameters must match type for type in order; out and by-ref
								// parameters exclude TryParse-style signatures.
								if ( pInfo[ i ].ParameterType != parameters[ i ] ||
									pInfo[ i ].IsOut ||
									pInfo[ i ].ParameterType.IsByRef )
								{
									match = false;
									break;
								}
							}

							if ( match )
							{
								result = method;
								// A marked method ends the search at once, while an unmarked match
								// keeps scanning so a later marked or matching method replaces it;
								// with several unmarked matches the last one declared wins.
								if ( marked )
								{
									break;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Attempts to parse the value from the input string.
		/// </summary>
		/// <param name="value">String value to parse.</param>
		/// <param name="result">The parsed value, or null.</param>
		/// <returns>True if the value can be parsed; otherwise, false.</returns>
		public bool TryParse( string value, out object result )
		{
			// Any exception, including invocation failures from the parser itself, is turned into
			// a false result.
			try
			{
				result = this.Parse( value );
				return true;
			}
			catch
			{
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Attempts to parse the value from the input string.
		/// </summary>
		/// <param name="value">String value to parse.</param>
		/// <param name="format">Format of the input string to parse from.</param>
		/// <param name="result">The parsed value, or null.</param>
		/// <returns>True if the value can be parsed; otherwise, false.</returns>
		public bool TryParse( string value, string format, out object result )
		{
			try
			{
				result = this.Parse( value, format );
				return true;
			}
			catch
			{
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Attempts to parse the value from the input string.
		/// </summary>
		/// <param name="value">String value to parse.</param>
		/// <param name="provider">Format provider to use when parsing.</param>
		/// <param name="result">The parsed value, or null.</param>
		/// <returns>True if the value can be parsed; otherwise, false.</returns>
		public bool TryParse( string value, IFormatProvider provider, out object result )
		{
			try
			{
				result = this.Parse( value, provider );
				return true;
			}
			catch
			{
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Attempts to parse the value from the input string.
		/// </summary>
		/// <param name="value">String value to parse.</param>
		/// <param name="format">Format of the input string to parse from.</param>
		/// <param name="provider">Format provider to use when parsing.</param>
		/// <param name="result">The parsed value, or null.</param>
		/// <returns>True if the value can be parsed; otherwise, false.</returns>
		public bool TryParse( string value, string format, IFormatProvider provider, out object result )
		{
			try
			{
				result = this.Parse( value, format, provider );
				return true;
			}
			catch
			{
				result = null;
				return false;
			}
		}

		/// <summary>
		/// Gets a number style from a formatted string. If the format is empty,
		/// it will return null; if it is not recognized, it will return None.
		/// 
		/// Number styles allowed (with multiple names corresponding to them).
		/// C / Currency
		/// D	/ Int / Integer
		/// F / Float
		/// N / Number
		/// X / Hex / HexNumber
		/// Any
		/// 
		/// </summary>
		/// <param name="format">Format string.</param>
		/// <returns>NumberStyles Enum value if the string 
		/// has a value; otherwise, null.</returns>
		internal static NumberStyles? GetNumberStyle( string format )
		{
			// Null, empty or whitespace gives null so callers can tell "no format" apart from an
			// unrecognised one, which yields None.
			if ( string.IsNullOrWhiteSpace( format ) )
			{
				return null;
			}

			NumberStyles style = NumberStyles.None;
			if ( string.Equals( format, "C", StringComparison.OrdinalIgnoreCase ) ||
				string.Equals( format, "Currency", StringComparison.OrdinalIgnoreCase ) )
			{
				style = NumberStyles.Currency;
			}
			else
			{
				if ( string.Equals( format, "D", StringComparison.OrdinalIgnoreCase ) ||
					string.Equals( format, "Int", StringComparison.OrdinalIgnoreCase ) ||
					string.Equals( format, "Integer", StringComparison.OrdinalIgnoreCase ) )
				{
					style = NumberStyles.Integer;
				}
				else
				{
					if ( string.Equals( format, "F", StringComparison.OrdinalIgnoreCase ) ||
						string.Equals( format, "Float", StringComparison.OrdinalIgnoreCase ) )
					{
						style = NumberStyles.Float;
					}
					else
					{
						if ( string.Equals( format, "N", StringComparison.OrdinalIgnoreCase ) ||
							string.Equals( format, "Number", StringComparison.OrdinalIgnoreCase ) )
						{
							style = NumberStyles.Number;
						}
						else
						{
							if ( string.Equals( format, "X", StringComparison.OrdinalIgnoreCase ) ||
								string.Equals( format, "Hex", StringComparison.OrdinalIgnoreCase ) ||
								string.Equals( format, "HexNumber", StringComparison.OrdinalIgnoreCase ) )
							{
								style = NumberStyles.HexNumber;
							}
							else
							{
								if ( string.Equals( format, "Any", StringComparison.OrdinalIgnoreCase ) )
								{
									style = NumberStyles.Any;
								}
							}
						}
					}
				}
			}
			return style;
		}
	}
}
